/*
 * A TrueCPREventSerializer with no members of its own. Its constructor only hands the base the
 * event element name, one child element name and the matching EventValue key.
 */
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ZalleNo.CaseAccess.Events
{
    /// <summary>
    /// Serializer for TCPRRTCEventGetOrSetTime events.
    /// </summary>
    internal class TCPRRtcEventGetOrSetTimeSerializer : TrueCPREventSerializer
    {
        /// <summary>
        /// Name of the event element, passed first to the base constructor.
        /// </summary>
        private const string DataElementName = "TCPRRTCEventGetOrSetTime";
        /// <summary>
        /// Name of the child element, which the base call pairs with
        /// EventValue.TCPR_RTC_ACCESS_STATE.
        /// </summary>
        private const string RtcAccessStateElement = "RTCAccessState";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="caseEvent"></param>
        public TCPRRtcEventGetOrSetTimeSerializer(XCaseEvent caseEvent)
            : base(caseEvent, DataElementName, RtcAccessStateElement, EventValue.TCPR_RTC_ACCESS_STATE)
        {
        }
    }
}
