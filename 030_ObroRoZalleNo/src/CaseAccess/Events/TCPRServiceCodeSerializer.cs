/*
 * Adds no members to TrueCPREventSerializer. Its constructor only passes on the event element
 * name, a child element name and that child's EventValue key.
 */
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ZalleNo.CaseAccess.Events
{
    /// <summary>
    /// Serializer for TCPRServiceCode events.
    /// </summary>
    internal class TCPRServiceCodeSerializer : TrueCPREventSerializer
    {
        /// <summary>
        /// Name of the event element, the first argument given to the base constructor.
        /// </summary>
        private const string DataElementName = "TCPRServiceCode";
        /// <summary>
        /// Name of the child element, which the base call pairs with EventValue._TCPR_SERVICE_CODE.
        /// </summary>
        private const string ServiceCodeElement = "ServiceCode";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="caseEvent"></param>
        public TCPRServiceCodeSerializer(XCaseEvent caseEvent)
            : base(caseEvent, DataElementName, ServiceCodeElement, EventValue._TCPR_SERVICE_CODE)
        {
        }
    }
}
