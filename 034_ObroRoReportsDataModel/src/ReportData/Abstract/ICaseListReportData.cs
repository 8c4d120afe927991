using System.Collections.Generic;
using ObroRo.ReportsDataModel.Entities.Abstract;

namespace ObroRo.ReportsDataModel.ReportData.Abstract
{
	/// <summary>
	/// This interface entitles entities that can be used as source of data while building Case List report
	/// </summary>
	public interface ICaseListReportData : ISummaryReportData
	{
		/// <summary>
		/// Gets the enumeration of the CaseList report entities for the case being displayed
		/// </summary>
		IEnumerable<ICaseListReportEntity> CaseListReportEntities { get; }
	}
}
