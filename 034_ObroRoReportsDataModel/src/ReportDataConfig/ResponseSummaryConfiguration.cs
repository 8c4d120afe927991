/*
 * Holds the case storage type and the two response-time goals, call receipt to arrival and vehicle
 * dispatch to arrival, that the response summary report reads. All three values are set once in
 * the constructor, and the private setters keep them from being changed outside the class.
 */
using System;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;

namespace ObroRo.ReportsDataModel.ReportDataConfig
{
   internal class ResponseSummaryConfiguration : IResponseSummaryConfiguration
   {
      internal ResponseSummaryConfiguration(CaseStorageType storageType, TimeSpan callReceiptToArriveSceneGoal, TimeSpan vehicleDispatchToArriveSceneGoal)
      {
         this.CallReceiptToArriveSceneGoal = callReceiptToArriveSceneGoal;
         this.VehicleDispatchToArriveSceneGoal = vehicleDispatchToArriveSceneGoal;
         this.StorageType = storageType;
      }

      public TimeSpan CallReceiptToArriveSceneGoal { get; private set; }
      public TimeSpan VehicleDispatchToArriveSceneGoal { get; private set; }
      public CaseStorageType StorageType { get; private set; }
   }
}
