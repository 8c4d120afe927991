/*
 * Supplies the call-receipt-to-arrival interval that ResponseEntity asks for through
 * GetDifference. The goal and records pass straight to the base, and null marks a record lacking
 * either time.
 */
using System;
using System.Collections.Generic;
using ObroRo.ReportsDataModel.Entities.Abstract;

namespace ObroRo.ReportsDataModel.Entities
{
   internal class CallReceiptToArriveSceneResponseEntity : ResponseEntity
   {
      internal CallReceiptToArriveSceneResponseEntity(TimeSpan responseGoal, IEnumerable<IResponseSummaryRawEntity> rawEntities) : base(responseGoal, rawEntities)
      {
      }

      protected override TimeSpan? GetDifference(IResponseSummaryRawEntity rawEntity)
      {
         if (!rawEntity.ArriveScene.HasValue || !rawEntity.CallReceipt.HasValue)
         {
            return null;
         }

         // Arrival minus receipt: receipt 10:00:00 and arrival 10:07:30 give 00:07:30, while an
         // arrival stamped before receipt gives a negative span.
         return rawEntity.ArriveScene.Value - rawEntity.CallReceipt.Value;
      }
   }
}
