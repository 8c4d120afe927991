using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.ReportsDataModel.ReportData.Abstract
{
    /// <summary>
    /// This interface entitles entities that can be used as source of data for report
    /// </summary>
    public interface IReportData
    {
        /// <summary>
        /// Gets the organization name
        /// </summary>
        string OrganizationName { get; }
    }
}
