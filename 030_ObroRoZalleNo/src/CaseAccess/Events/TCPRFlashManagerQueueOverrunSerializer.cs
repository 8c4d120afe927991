/*
 * Subclasses TrueCPREventSerializer with no members of its own. Its constructor only passes the
 * base the event element name, one child element name and that child's EventValue key.
 */
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ZalleNo.CaseAccess.Events
{
    /// <summary>
    /// Serializer for TCPRFLASHManagerQueueOverrun events.
    /// </summary>
    internal class TCPRFlashManagerQueueOverrunSerializer : TrueCPREventSerializer
    {
        /// <summary>
        /// Name of the event element, passed first to the base constructor.
        /// </summary>
        private const string DataElementName = "TCPRFLASHManagerQueueOverrun";
        /// <summary>
        /// Name of the child element, which the base call pairs with
        /// EventValue.TCPR_FLASH_MTR_PRIORITY.
        /// </summary>
        private const string PriorityElement = "Priority";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="caseEvent"></param>
        public TCPRFlashManagerQueueOverrunSerializer(XCaseEvent caseEvent)
            : base(caseEvent, DataElementName, PriorityElement, EventValue.TCPR_FLASH_MTR_PRIORITY)
        {
        }
    }
}
