/*
 * Supplies a fixed sequence of ten lead types through a static property that is set once.
 */
using System.Collections.Generic;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.Helpers;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemasConfig
{
    /// <summary>
    /// Fixed set of leads whose colours can be configured: the leads of the stock colour schemes.
    /// </summary>
    public static class ConfigurableLeads
    {
        /// <summary>
        /// Ten leads in a fixed order, from LEAD_I to LEAD_NIBP; this is the order callers
        /// enumerate.
        /// </summary>
        private static readonly IEnumerable<Lead_Type> LeadTypesToConfigureEnum = new[]
        {
            Lead_Type.LEAD_I,
            Lead_Type.LEAD_II,
            Lead_Type.LEAD_III,
            Lead_Type.LEAD_MONITOR,
            Lead_Type.LEAD_V,
            Lead_Type.LEAD_ICP,
            Lead_Type.LEAD_SPO2RED,
            Lead_Type.LEAD_SPO2IR,
            Lead_Type.LEADTYPE_IMPEDANCE,
            Lead_Type.LEAD_NIBP,
        };

        public static IEnumerable<Lead_Type> LeadTypesToConfigure
        {
            get; private set;
        }

        /// <summary>
        /// Runs once before first use of the class and copies the array into the property; the
        /// private setter keeps outside code from replacing it.
        /// </summary>
        static ConfigurableLeads()
        {
            LeadTypesToConfigure = LeadTypesToConfigureEnum;
        }
    }
}
