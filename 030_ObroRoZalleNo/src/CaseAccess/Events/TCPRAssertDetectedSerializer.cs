/*
 * Adds no members to TrueCPREventSerializer and only passes the base constructor this event's
 * element name, one child element name and the EventValue key for that child.
 */
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ZalleNo.CaseAccess.Events
{
    /// <summary>
    /// Serializer for TCPRAssertDetected events.
    /// </summary>
    internal class TCPRAssertDetectedSerializer : TrueCPREventSerializer
    {
        /// <summary>
        /// Name of the event's own element, the first argument given to the base constructor.
        /// </summary>
        private const string DataElementName = "TCPRAssertDetected";
        /// <summary>
        /// Name of the child element, which the base call pairs with
        /// EventValue.TCPR_ASSERT_FILE_ID_LINE_NUMBER.
        /// </summary>
        private const string FileIdAndLineNumberElement = "FileIdAndLineNumber";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="caseEvent"></param>
        public TCPRAssertDetectedSerializer(XCaseEvent caseEvent)
            : base(caseEvent, DataElementName, FileIdAndLineNumberElement, EventValue.TCPR_ASSERT_FILE_ID_LINE_NUMBER)
        {
        }
    }
}
