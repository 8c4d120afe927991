using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.ReportsDataModel.ReportData.Abstract
{
	/// <summary>
	/// This interface entitles entities that can be used as source of data while building a summary report.
	/// </summary>
    public interface ISummaryReportData : IReportData
	{
		/// <summary>
		/// Gets the database name.
		/// </summary>
		string DatabaseName { get; }

		/// <summary>
		/// Gets the case filter.
		/// </summary>
		ICaseFilter CaseFilter { get; }

		/// <summary>
		/// Gets the count of selected cases. 
		/// </summary>
		int SelectedCaseCount { get; }

		/// <summary>
		/// Gets the count of cases with hidden detail.
		/// </summary>
		int NeedsAssistanceCaseCount { get; }

		/// <summary>
		/// Gets the database case count.
		/// </summary>
		int TotalDatabaseCaseCount { get; }
	}
}
