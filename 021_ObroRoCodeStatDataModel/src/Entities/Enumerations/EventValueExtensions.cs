/*
 * Extension helpers for EventValue. One checks whether a value type has a vital template in
 * EntityTemplates.EventVitalTemplates. The other translates the few measurement values that have a
 * CPR analysis counterpart into CprEventValue.
 */
#region Using

using ObroRo.CodeStatDataModel.Entities.Templates;
using ObroRo.Interop.CprAnalysis;
using ObroRo.Interop.LifenetInterfaceDefs;

#endregion Using

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public static class EventValueExtensions
    {
        #region Extension methods

        public static bool IsDatabaseVital(this EventValue type)
        {
            // The answer depends only on whether the key is in the template table, so adding an
            // entry there makes that value a database vital here.
            return EntityTemplates.EventVitalTemplates.ContainsKey(type);
        }

        public static CprEventValue ToCPREventValueType(this EventValue type)
        {
            switch(type)
            {
                case EventValue.EVENT_VALUE_AED_BATTERY_REMAINING:
                    return CprEventValue.CPR_EVENT_VALUE_RESULTS_BATTERY_VOLTS;
                case EventValue.EVENT_VALUE_ETCO2_CURRENT_VALUE:
                    return CprEventValue.CPR_EVENT_VALUE_RESULTS_ETCO2_CURRENT_VALUE;
                case EventValue.EVENT_VALUE_SPO2_CURRENT_VALUE:
                    return CprEventValue.CPR_EVENT_VALUE_RESULTS_SPO2_CURRENT_VALUE;
                case EventValue.EVENT_VALUE_NIBP_DIASTOLIC:
                    return CprEventValue.CPR_EVENT_VALUE_RESULTS_NIBP_DIASTOLIC;
                case EventValue.EVENT_VALUE_NIBP_SYSTOLIC:
                    return CprEventValue.CPR_EVENT_VALUE_RESULTS_NIBP_SYSTOLIC;
                // Every value not listed above, including other vitals, maps to the unknown result
                // instead of throwing.
                default:
                    return CprEventValue.CPR_EVENT_VALUE_RESULTS_UNKNOWN;
            }
        }

        #endregion Extension methods
    }
}
