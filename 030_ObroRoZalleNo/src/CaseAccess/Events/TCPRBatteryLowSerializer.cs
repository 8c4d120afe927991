/*
 * Adds no members to TrueCPREventSerializer. Its constructor only forwards the event element name,
 * one child element name and that child's EventValue key.
 */
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ZalleNo.CaseAccess.Events
{
    /// <summary>
    /// Serializer for TCPRBatteryLow events.
    /// </summary>
    internal class TCPRBatteryLowSerializer : TrueCPREventSerializer
    {
        /// <summary>
        /// Name of the event element, the first argument given to the base constructor.
        /// </summary>
        private const string DataElementName = "TCPRBatteryLow";
        /// <summary>
        /// Name of the child element, which the base call pairs with
        /// EventValue.TCPR_BATTERY_VOLTAGE.
        /// </summary>
        private const string BatteryVoltageElement = "BatteryVoltage";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="caseEvent"></param>
        public TCPRBatteryLowSerializer(XCaseEvent caseEvent)
            : base(caseEvent, DataElementName, BatteryVoltageElement, EventValue.TCPR_BATTERY_VOLTAGE)
        {
        }
    }
}
