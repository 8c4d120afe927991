namespace ObroRo.ReportsDataModel.ReportData.Abstract
{
    /// <summary>
    /// This interface entitles entities that can be used as source of data while building a report that features data of specific case.
    /// </summary>
    public interface ICaseReportData : IReportData
    {
        /// <summary>
        /// Gets the the case ID of the incident being displayed.
        /// </summary>
        string IncidentId { get; }

        /// <summary>
        /// Gets the patient ID.
        /// </summary>
        string PatientId { get; }

        /// <summary>
        /// Gets the patient name. ( When user has no rights to see this personal info the string format is "LastName, F. M." )
        /// </summary>
        string PatientName { get; }

        /// <summary>
        /// Gets a value indicating whether user time adjustment is used.
        /// </summary>
        bool IsTimeAdjustmentUsed { get; }

        /// <summary>
        /// Gets the patient age. 
        /// Patient age in years if accessible by current user or to nearest five-age range if not accessible.
        /// </summary>
        string PatientAge { get; }
    }
}
