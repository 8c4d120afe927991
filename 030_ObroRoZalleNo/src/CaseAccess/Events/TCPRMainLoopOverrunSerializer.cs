/*
 * Adds no members to TrueCPREventSerializer. Its constructor only forwards the event element name,
 * one child element name and the EventValue key for that child.
 */
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ZalleNo.CaseAccess.Events
{
    /// <summary>
    /// Serializer for TCPRMainLoopOverrun events.
    /// </summary>
    internal class TCPRMainLoopOverrunSerializer : TrueCPREventSerializer
    {
        /// <summary>
        /// Name of the event element, the first argument given to the base constructor.
        /// </summary>
        private const string DataElementName = "TCPRMainLoopOverrun";
        /// <summary>
        /// Name of the child element, which the base call pairs with EventValue.TCPR_OVERRUN_TIME.
        /// </summary>
        private const string OverrunTimeNumberElement = "OverrunTimeNumber";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="caseEvent"></param>
        public TCPRMainLoopOverrunSerializer(XCaseEvent caseEvent)
            : base(caseEvent, DataElementName, OverrunTimeNumberElement, EventValue.TCPR_OVERRUN_TIME)
        {
        }
    }
}
