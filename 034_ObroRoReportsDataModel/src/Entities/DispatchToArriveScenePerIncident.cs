/*
 * Measures one incident's dispatch-to-arrival time for ResponseEntityPerIncident, returning null
 * when the dispatch or arrival time is missing and otherwise arrival minus dispatch, so dispatch
 * at 10:02 and arrival at 10:12 give ten minutes.
 */
using System;
using ObroRo.ReportsDataModel.Entities.Abstract;

namespace ObroRo.ReportsDataModel.Entities
{
   internal class DispatchToArriveScenePerIncident : ResponseEntityPerIncident
   {
      internal DispatchToArriveScenePerIncident(TimeSpan responseGoal, IResponseSummaryRawEntity rawEntity) : base(responseGoal, rawEntity)
      {
      }

      protected override TimeSpan? GetActualResponse(IResponseSummaryRawEntity rawEntity)
      {
         if (!rawEntity.ArriveScene.HasValue || !rawEntity.VehicleDispatch.HasValue)
         {
            return null;
         }

         return rawEntity.ArriveScene.Value - rawEntity.VehicleDispatch.Value;
      }
   }
}
