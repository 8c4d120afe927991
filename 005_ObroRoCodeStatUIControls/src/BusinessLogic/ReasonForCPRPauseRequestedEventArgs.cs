/*
 * Event data carrying the case event for which a CPR pause reason is requested; the constructor
 * rejects null, so EventEntity is never null.
 */
using System;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStat.UI.Controls.BusinessLogic
{
    public class ReasonForCPRPauseRequestedEventArgs : EventArgs
    {
        public ICaseEventEntity EventEntity { get; private set; }

        public ReasonForCPRPauseRequestedEventArgs(ICaseEventEntity eventEntity)
        {
            if(eventEntity == null)
            {
                throw new ArgumentNullException("eventEntity");
            }
            EventEntity = eventEntity;
        }
    }
}
