/*
 * A TrueCPREventSerializer with no members of its own. Its constructor only passes on the event
 * element name, one child element name and the EventValue key for that child.
 */
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ZalleNo.CaseAccess.Events
{
    /// <summary>
    /// Serializer for the TCPRCRCModuleCheckFailed event.
    /// </summary>
    internal class TCPRCrcModuleCheckFailedSerializer : TrueCPREventSerializer
    {
        /// <summary>
        /// Name of the event element, passed first to the base constructor.
        /// </summary>
        private const string DataElementName = "TCPRCRCModuleCheckFailed";
        /// <summary>
        /// Name of the child element, which the base call pairs with EventValue._TCPR_MODULE_TYPE.
        /// </summary>
        private const string ModuleTypeElement = "ModuleType";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="caseEvent"></param>
        public TCPRCrcModuleCheckFailedSerializer(XCaseEvent caseEvent)
            : base(caseEvent, DataElementName, ModuleTypeElement, EventValue._TCPR_MODULE_TYPE)
        {
        }
    }
}
