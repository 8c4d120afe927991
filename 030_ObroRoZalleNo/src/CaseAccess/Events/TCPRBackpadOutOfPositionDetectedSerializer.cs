/*
 * Subclasses TrueCPREventSerializer with no members of its own. It only passes the base
 * constructor the event element name, one child element name and the matching EventValue key.
 */
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ZalleNo.CaseAccess.Events
{
    /// <summary>
    /// Serializer for TCPRBackpadOutOfPositionDetected events
    /// </summary>
    internal class TCPRBackpadOutOfPositionDetectedSerializer : TrueCPREventSerializer
    {
        /// <summary>
        /// Name of the event element, passed first to the base constructor.
        /// </summary>
        private const string DataElementName = "TCPRBackpadOutOfPositionDetected";
        /// <summary>
        /// Name of the child element, which the base call pairs with
        /// EventValue.TCPR_BP_OUT_OF_POS_REASON_FLAGS.
        /// </summary>
        private const string ReasonFlagsElement = "ReasonFlags";
		
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="caseEvent"></param>
        public TCPRBackpadOutOfPositionDetectedSerializer(XCaseEvent caseEvent)
            : base(caseEvent, DataElementName, ReasonFlagsElement, EventValue.TCPR_BP_OUT_OF_POS_REASON_FLAGS)
        {
        }
    }
}
