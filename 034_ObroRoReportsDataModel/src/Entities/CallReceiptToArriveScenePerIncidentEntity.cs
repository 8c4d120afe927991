/*
 * Per-incident response entity that measures the actual response as the span from call receipt to
 * arrival at scene, which the base class then compares with the response goal.
 */
using System;
using ObroRo.ReportsDataModel.Entities.Abstract;

namespace ObroRo.ReportsDataModel.Entities
{
    internal class CallReceiptToArriveScenePerIncidentEntity : ResponseEntityPerIncident
    {
        internal CallReceiptToArriveScenePerIncidentEntity(TimeSpan responseGoal, IResponseSummaryRawEntity rawEntity)
            : base(responseGoal, rawEntity)
        {}

        protected override TimeSpan? GetActualResponse(IResponseSummaryRawEntity rawEntity)
        {
            var arriveScene = rawEntity.ArriveScene;
            var callReceipt = rawEntity.CallReceipt;

            // Null when either timestamp is missing; e.g. call received 10:00 and arrival 10:07
            // gives 7 minutes.
            return arriveScene == null || callReceipt == null ? (TimeSpan?)null : arriveScene.Value - callReceipt.Value;
        }
    }
}
