/*
 * Declares the contract for building report data objects from case summaries. Each of its six
 * members takes the same three leading inputs: a sequence of case summaries, a case filter and a
 * total database case count. Each returns its own report data type, and some members take extra
 * report-specific arguments after those three.
 */
using System;
using System.Collections.Generic;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ReportsDataModel.Enumerations;
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.CodeStatDataAccess.Reporting
{
	public interface IReportsDataRepositorySession
	{
		IPatientsSummaryReportData GetPatientSummaryReportData(IEnumerable<ICaseSummaryEntity> allCases, ICaseFilter caseFilter, int totalDatabaseCaseCount);
		/// <summary>
		/// Unlike the other members this one is named Create; it adds two TimeSpan goals, one from
		/// call receipt and one from vehicle dispatch to arriving at the scene.
		/// </summary>
		IResponseSummaryReportData CreateResponseSummaryReportData(IEnumerable<ICaseSummaryEntity> allCases, ICaseFilter caseFilter, int totalDatabaseCaseCount, TimeSpan callReceiptToArriveSceneGoal, TimeSpan vehicleDispatchToArriveSceneGoal);
		ICardiacArrestFlowReportData GetCardiacArrestFlowReportData(IEnumerable<ICaseSummaryEntity> allCases, ICaseFilter caseFilter, int totalDatabaseCaseCount, InitialRhythmType initialRhythm, CardiacBystanderCPR bystanderCPR);
		/// <summary>
		/// Adds a SurvivedTo value plus start and end ResponseTimePoint values.
		/// </summary>
		ICardiacSurvivalVsResponseTimeReportData GetCardiacSurvivalVsResponseTimeReportData(IEnumerable<ICaseSummaryEntity> allCases, ICaseFilter caseFilter, int totalDatabaseCaseCount, SurvivedTo survivedTo, ResponseTimePoint startPoint, ResponseTimePoint endPoint);
		ICaseListReportData GetCaseListReportData(IEnumerable<ICaseSummaryEntity> allCases, ICaseFilter caseFilter, int totalDatabaseCaseCount);
		ICardiacMyocardialInfarctionReportData GetCardiacMyocardialInfarctionReportData(IEnumerable<ICaseSummaryEntity> allCases, ICaseFilter caseFilter, int totalDatabaseCaseCount, ISelectionItemEntity interventionItem, CardiacSTElevation cardiacStElevation);
	}
}
