/*
 * Collects raw per-case response records and derives report views for two intervals: call receipt
 * to arrival, and vehicle dispatch to arrival. Records are appended through AddRawData into one
 * shared list that every builder reads, and each public view is built on first request and then
 * kept in a field. The per-responder views group records by ResponderType and wrap each group in a
 * response entity. The per-incident views keep only incidents outside their goal, and the
 * incomplete views wrap the case IDs of records lacking a needed time. Both goals come from the
 * configuration created in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.Entities;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.ReportData.Abstract;
using ObroRo.ReportsDataModel.ReportDataConfig;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;

namespace ObroRo.ReportsDataModel.ReportData
{
   public class ResponseSummaryReportData : SummaryReportData, IResponseSummaryReportData
   {
      /// <summary>
      /// Shared input for every view. It only grows, and nothing removes or replaces records.
      /// </summary>
      private readonly IList<IResponseSummaryRawEntity> _responseSummaryRawEntities = new List<IResponseSummaryRawEntity>();

      /// <summary>
      /// Caches that stay null until first requested. The per-responder and incomplete caches hold
      /// deferred queries, so each enumeration reruns against the current list and creates new
      /// entity objects, including records added after first access.
      /// </summary>
      private IEnumerable<IResponseEntity> _callReceiptToArriveScene;
      private IEnumerable<IResponseEntity> _vehicleDispatchToArriveScene;

      /// <summary>
      /// Unlike the per-responder caches, these hold arrays built by ToArray, so their contents are
      /// fixed at first access and later AddRawData calls do not change them.
      /// </summary>
      private IEnumerable<IResponseEntityPerIncident> _callReceiptToArriveScenePerIncident;
      private IEnumerable<IResponseEntityPerIncident> _vehicleDispatchToArriveScenePerIncident;

      private IEnumerable<IIncompleteEntity> _callReceiptToArriveSceneInCompleteCases;
      private IEnumerable<IIncompleteEntity> _vehicleDispatchToArriveSceneInCompleteCases;

      public ResponseSummaryReportData(ICaseFilter caseFilter, string organizationName, string databaseName, int totalDatabaseCaseCount, int selectedCaseCount, int needsAssistanceCaseCount, TimeSpan callReceiptToArriveSceneGoal, TimeSpan vehicleDispatchToArriveSceneGoal, CaseStorageType storageType)
         : base(caseFilter, organizationName, databaseName, totalDatabaseCaseCount, selectedCaseCount, needsAssistanceCaseCount)
      {
         // The goals live only in the configuration, and each builder reads its goal from there
         // when its cache is first filled.
         this.Configuration = new ResponseSummaryConfiguration(storageType, callReceiptToArriveSceneGoal, vehicleDispatchToArriveSceneGoal);
      }

      /// <summary>
      /// Nothing here checks for null or repeats, so a record added twice is counted, grouped and
      /// listed twice.
      /// </summary>
      public void AddRawData(IResponseSummaryRawEntity summaryRawEntity)
      {
         _responseSummaryRawEntities.Add(summaryRawEntity);
      }

      public IEnumerable<IResponseEntity> CallReceiptToArriveSceneEntities
      {
         get { return _callReceiptToArriveScene ?? (_callReceiptToArriveScene = BuildCallReceiptToArriveSceneResponseEntities(this.Configuration.CallReceiptToArriveSceneGoal)); }
      }

      public IEnumerable<IResponseEntity> VehicleDispatchToArriveSceneEntities
      {
         get { return _vehicleDispatchToArriveScene ?? (_vehicleDispatchToArriveScene = BuildDispatchToArriveSceneResponseEntities(this.Configuration.VehicleDispatchToArriveSceneGoal)); }
      }

      public IEnumerable<IResponseEntityPerIncident> CallReceiptToArriveScenePerIncidentEntities
      {
         get { return _callReceiptToArriveScenePerIncident ?? (_callReceiptToArriveScenePerIncident = BuildCallReceiptToArriveScenePerIncidentEntities(this.Configuration.CallReceiptToArriveSceneGoal)); }
      }

      public IEnumerable<IResponseEntityPerIncident> VehicleDispatchToArriveScenePerIncidentEntities
      {
         get { return _vehicleDispatchToArriveScenePerIncident ?? (_vehicleDispatchToArriveScenePerIncident = BuildDispatchToArriveScenePerIncidentEntities(this.Configuration.VehicleDispatchToArriveSceneGoal)); }
      }

      /// <summary>
      /// A case is incomplete here when call receipt or arrival is missing, and a case missing both
      /// still appears once.
      /// </summary>
      public IEnumerable<IIncompleteEntity> GetCallReceiptToArriveSceneInComplete()
      {
         return _callReceiptToArriveSceneInCompleteCases ?? (_callReceiptToArriveSceneInCompleteCases = from it in _responseSummaryRawEntities
                                                                                                         where !it.CallReceipt.HasValue ||
                                                                                                               !it.ArriveScene.HasValue
                                                                                                         select new IncompleteEnitity(it.CaseId));
      }

      /// <summary>
      /// All three times are required, so a record with receipt and arrival but no dispatch appears
      /// in this list and not in the call-receipt one.
      /// </summary>
      public IEnumerable<IIncompleteEntity> GetVehicleDispatchToArriveSceneInComplete()
      {
         return _vehicleDispatchToArriveSceneInCompleteCases ?? (_vehicleDispatchToArriveSceneInCompleteCases = from it in _responseSummaryRawEntities
                                                                                                                 where !it.CallReceipt.HasValue ||
                                                                                                                       !it.ArriveScene.HasValue ||
                                                                                                                       !it.VehicleDispatch.HasValue
                                                                                                                 select new IncompleteEnitity(it.CaseId));
      }

      /// <summary>
      /// Counts every added record, complete or not, so it can exceed the number of records behind
      /// any single view.
      /// </summary>
      public int GetResponseCount()
      {
         return _responseSummaryRawEntities.Count();
      }

      public IResponseSummaryConfiguration Configuration { get; private set; }

      private IEnumerable<IResponseEntity> BuildCallReceiptToArriveSceneResponseEntities(TimeSpan responseGoal)
      {
         // Produces one entity per responder type that has at least one record with both times, so
         // a type whose records all lack a time gets no entity.
         var responders = GetResponders(_responseSummaryRawEntities, it => it.CallReceipt.HasValue && it.ArriveScene.HasValue);

         return from it in responders
                select BuildCallReceiptToArriveSceneResponseEntity(it, responseGoal);
      }

      private IEnumerable<IResponseEntity> BuildDispatchToArriveSceneResponseEntities(TimeSpan responseGoal)
      {
         // These conditions are the exact negation of the rule in
         // GetVehicleDispatchToArriveSceneInComplete, so each record falls in exactly one of the
         // two.
         var responders = GetResponders(_responseSummaryRawEntities, it => it.CallReceipt.HasValue && it.ArriveScene.HasValue && it.VehicleDispatch.HasValue);

         return from it in responders
                select BuildDispatchToArriveSceneResponseEntity(it, responseGoal);
      }

      /// <summary>
      /// The completeness filter is applied again per type, because GetRawEntities returns every
      /// record of the type, incomplete ones included.
      /// </summary>
      private IResponseEntity BuildCallReceiptToArriveSceneResponseEntity(string responderType, TimeSpan responseGoal)
      {
         var responders =
            from it in GetRawEntities(responderType)
            where it.CallReceipt.HasValue && it.ArriveScene.HasValue
            select it;

         return new CallReceiptToArriveSceneResponseEntity(responseGoal, responders);
      }

      private IResponseEntity BuildDispatchToArriveSceneResponseEntity(string responderType, TimeSpan responseGoal)
      {
         var responders =
            from it in GetRawEntities(responderType)
            where it.CallReceipt.HasValue && it.VehicleDispatch.HasValue && it.ArriveScene.HasValue
            select it;


         return new DispatchToArriveSceneResponseEntity(responseGoal, responders);
      }

      /// <summary>
      /// Compares ResponderType with string equality, so casing and spelling must match exactly for
      /// a record to join a group.
      /// </summary>
      private IEnumerable<IResponseSummaryRawEntity> GetRawEntities(string responderType)
      {
         return from it in _responseSummaryRawEntities
                where it.ResponderType == responderType
                select it;
      }

      /// <summary>
      /// Returns each distinct responder type among the records passing criteria, in order of first
      /// appearance, so types A, B, A yield A, B. Grouping on the wrapped type and taking each
      /// group's first key is what removes the repeats.
      /// </summary>
      private static IEnumerable<string> GetResponders(IEnumerable<IResponseSummaryRawEntity> responseSummaryRawEntities, Func<IResponseSummaryRawEntity, bool> criteria)
      {
         var responseEntities = from it in responseSummaryRawEntities
                                where criteria(it)
                                select new
                                {
                                   it.ResponderType
                                };

         return from it in responseEntities
                group it by it.ResponderType into gr
                select gr.First().ResponderType;
      }

      private IEnumerable<IResponseEntityPerIncident> BuildCallReceiptToArriveScenePerIncidentEntities(TimeSpan goal)
      {
         var query = from it in _responseSummaryRawEntities
                     where it.CallReceipt.HasValue && it.ArriveScene.HasValue
                     select it;


         // Keeps only incidents whose ActualResponse is negative or above the goal. With an
         // 8-minute goal, 9 minutes or minus 1 minute is kept, while exactly 8 minutes is dropped.
         return query.Select(responseSummaryRawEntity => BuildCallReceiptToArriveScenePerIncident(goal, responseSummaryRawEntity))
                     .Where(it => it.ActualResponse < TimeSpan.Zero || it.ActualResponse > goal)
                     .ToArray();
      }

      private IEnumerable<IResponseEntityPerIncident> BuildDispatchToArriveScenePerIncidentEntities(TimeSpan goal)
      {
         var query = from it in _responseSummaryRawEntities
                     where it.CallReceipt.HasValue && it.ArriveScene.HasValue
                     select it;

         // Applies the same outlier rule as the call-receipt version, measured against the
         // dispatch goal.
         return query.Select(responseSummaryRawEntity => BuildDispatchToArriveScenePerIncident(goal, responseSummaryRawEntity))
                     .Where(it => it.ActualResponse < TimeSpan.Zero || it.ActualResponse > goal)
                     .ToArray();
      }

      private static IResponseEntityPerIncident BuildCallReceiptToArriveScenePerIncident(TimeSpan responseGoal, IResponseSummaryRawEntity rawEntity)
      {
         return new CallReceiptToArriveScenePerIncidentEntity(responseGoal, rawEntity);
      }

      private static IResponseEntityPerIncident BuildDispatchToArriveScenePerIncident(TimeSpan responseGoal, IResponseSummaryRawEntity rawEntity)
      {
         return new DispatchToArriveScenePerIncident(responseGoal, rawEntity);
      }
   }
}
