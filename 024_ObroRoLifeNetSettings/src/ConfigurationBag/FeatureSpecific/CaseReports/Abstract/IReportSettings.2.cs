using System;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CaseReports.Abstract
{
    /// <summary>
    /// Dual interface: vtable clients depend on member order, so add new members only at the end
    /// and never reorder or remove existing ones.
    /// </summary>
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("533B8C6F-1DA9-4BA2-B11E-9A6342A80F63")]
    public interface IReportSettings : ISettingsBag
    {
        bool ShowPatient { get; set; }
        bool ShowService { get; set; }
        bool InitialRhythmEnabled { get; set; }
        bool AlarmEnabled { get; set; }
        bool CheckPatientEnabled { get; set; }
        bool AnalysisEnabled { get; set; }
        bool ShockEnabled { get; set; }
        bool TwelveLeadEnabled { get; set; }
        bool PacingEnabled { get; set; }
        bool PrintEnabled { get; set; }
        bool AnnotationsEnabled { get; set; }
        /// <summary>
        /// TimeAdjustment is an int with no unit in its name, so both the writer and the reader
        /// must agree on the unit.
        /// </summary>
        int TimeAdjustment { get; set; }
        /// <summary>
        /// Gets or sets the call receipt.
        /// </summary>
        /// <value>The call receipt.</value>
        string CallReceipt { get; set; }

        /// <summary>
        /// Gets or sets the vehicle dispatch.
        /// </summary>
        /// <value>The vehicle dispatch.</value>
        string VehicleDispatch { get; set; }

        /// <summary>
        /// Gets the short date format.
        /// </summary>
        /// <value>The short date format.</value>
        string ShortDateFormat { get; }
    }
}
