using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.Shared.ViewModels
{
    /// <summary>
    /// Event types the events pane picks its time zero by.
    /// </summary>
    internal static class EventCodes
    {
        /// <summary>
        /// The incident event that opens a case: the call receipt.
        /// </summary>
        public const EventType Level1Case = EventType.CallReceived;

        /// <summary>
        /// A manually set time zero. No event type of the type library stands for it, so no case
        /// event matches and the time zero falls back to the first event of the list.
        /// </summary>
        public const EventType LifewebManualTime0 = (EventType)(-1);
    }
}
