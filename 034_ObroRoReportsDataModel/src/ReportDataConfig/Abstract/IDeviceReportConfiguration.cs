using System.Collections.Generic;
using ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.Interop.LifeNetViewerConfig;

namespace ObroRo.ReportsDataModel.ReportDataConfig.Abstract
{
    /// <summary>
    /// This interface encapsulates device report configuration.
    /// </summary>
    public interface IDeviceReportConfiguration
    {
        /// <summary>
        /// Gets a value indicating whether CV Events are visible.
        /// </summary>
        /// <value>
        /// 	<value>True</value> if CV Events should be visible; otherwise, <value>False</value>.
        /// </value>
        bool IsCVEventsVisible { get; }

        /// <summary>
        /// Gets the sweep speed.
        /// </summary>
        SweepSpeed SweepSpeed { get; }

        /// <summary>
        /// Gets the ECG filter id.
        /// </summary>
        string EcgFilterId { get; }

        /// <summary>
        /// Gets or sets the impedance view type.
        /// </summary>
        ImpedanceView ImpedanceView { get; set; }

        /// <summary>
        /// Gets the twelve lead format.
        /// </summary>
        TwelveLeadFormat TwelveLeadFormat { get; }

        /// <summary>
        /// Gets the twelve-lead type.
        /// </summary>
        TwelveLeadType TwelveLeadType { get; }

        /// <summary>
        /// The scale configuration.
        /// </summary>
        IScaleInfos ScaleInfos { get; }

        /// <summary>
        /// Gets the region visibilities.
        /// </summary>
        IDictionary<RegionId, bool> RegionVisibility { get; }

        /// <summary>
        /// Gets the true CPR channel visibilities.
        /// </summary>
        IDictionary<TrueCPRChannel, bool> TrueCPRChannelVisibility { get; }

        /// <summary>
        /// Kind of printed device report these settings are for. ImpedanceView above is the only
        /// member with a setter, so that setting can change after the configuration is built.
        /// </summary>
        LNPrintedReportType DeviceReportType { get; }

        /// <summary>
        /// Typed as object, so this contract fixes no viewer type, and a consumer must cast it to
        /// the type it expects.
        /// </summary>
        object TrueCPRViewer { get; }
    }
}
