/*
 * Subclasses TrueCPREventSerializer with no members of its own. Its constructor only forwards the
 * event element name, one child element name and the EventValue key for that child.
 */
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ZalleNo.CaseAccess.Events
{
    /// <summary>
    /// Serializer for TCPRSystemStateChange events
    /// </summary>
    internal class TCPRSystemStateChangeSerializer : TrueCPREventSerializer
    {
        /// <summary>
        /// Name of the event element, passed first to the base constructor.
        /// </summary>
        private const string DataElementName = "TCPRSystemStateChange";
        /// <summary>
        /// Name of the child element, which the base call pairs with
        /// EventValue.TCPR_HIGH_LEVEL_STATE.
        /// </summary>
        private const string HighLevelStateElement = "HighLevelState";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="caseEvent"></param>
        public TCPRSystemStateChangeSerializer(XCaseEvent caseEvent)
            : base(caseEvent, DataElementName, HighLevelStateElement, EventValue.TCPR_HIGH_LEVEL_STATE)
        {
        }
    }
}
