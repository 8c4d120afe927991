using System.Collections.Generic;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.Helpers;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemasConfig
{
    /// <summary>
    /// Fixed set of ECG leads whose colours can be configured; V3 and V4 are not in it.
    /// </summary>
    public static class ConfigurableLeads
    {
        private static readonly IEnumerable<Lead_Type> LeadTypesToConfigureEnum = new[]
        {
            Lead_Type.Lead_I,
            Lead_Type.Lead_II,
            Lead_Type.Lead_III,
            Lead_Type.Lead_aVR,
            Lead_Type.Lead_aVL,
            Lead_Type.Lead_aVF,
            Lead_Type.Lead_V1,
            Lead_Type.Lead_V2,
            Lead_Type.Lead_V5,
            Lead_Type.Lead_V6,
        };

        public static IEnumerable<Lead_Type> LeadTypesToConfigure
        {
            get; private set;
        }

        /// <summary>
        /// Assigns the list once, during type initialisation. The private setter keeps callers from
        /// replacing it.
        /// </summary>
        static ConfigurableLeads()
        {
            LeadTypesToConfigure = LeadTypesToConfigureEnum;
        }
    }
}
