/*
 * Adds no members to TrueCPREventSerializer. The constructor only hands the base the event element
 * name, a child element name and the EventValue key for that child.
 */
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ZalleNo.CaseAccess.Events
{
    /// <summary>
    /// Serializer for TCPRDSPRecoveryAttempt events
    /// </summary>
    internal class TCPRDspRecoveryAttemptSerializer : TrueCPREventSerializer
    {
        /// <summary>
        /// Name of the event element, the first argument given to the base constructor.
        /// </summary>
        private const string DataElementName = "TCPRDSPRecoveryAttempt";
        /// <summary>
        /// Name of the child element, which the base call pairs with
        /// EventValue.TCPR_DSP_RECOVERY_REASON.
        /// </summary>
        private const string ReasonElement = "Reason";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="caseEvent"></param>
        public TCPRDspRecoveryAttemptSerializer(XCaseEvent caseEvent)
            : base(caseEvent, DataElementName, ReasonElement, EventValue.TCPR_DSP_RECOVERY_REASON)
        {
        }
    }
}
