using System.Collections.Generic;
using ObroRo.ReportsDataModel.Entities.Abstract;

namespace ObroRo.ReportsDataModel.ReportData.Abstract
{
	/// <summary>
	/// This interface entitles entities that can be used as source of data while building Event Log report
	/// </summary>
	public interface IEventLogReportData : ICaseReportData
	{
		/// <summary>
		/// Gets the enumeration of the event log report entities for the case being displayed
		/// </summary>
		IEnumerable<IEventLogReportEntity> Details { get; }

		/// <summary>
		/// Gets a value indicating whether True CPR Only checkbox is selected
		/// </summary>
		bool IsTrueCPROnly { get; }
	}
}
