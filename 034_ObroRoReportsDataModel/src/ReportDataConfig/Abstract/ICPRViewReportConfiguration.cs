using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ReportsDataModel.ReportDataConfig.Abstract
{
    /// <summary>
    /// This interface encapsulates Cpr View report configuration.
    /// </summary>
    public interface ICPRViewReportConfiguration
    {
        /// <summary>
        /// Gets a value indicating whether report should suppress patient info.
        /// </summary>
        bool SuppressPatientInfo { get; }

        /// <summary>
        /// Gets a value indicating whether report should show Cpr dials.
        /// </summary>
        bool ShowCPRDials { get; }

        /// <summary>
        /// Gets the CPR report type.
        /// </summary>
        CPRReportType ReportType { get; }
    }
}
