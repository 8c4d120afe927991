/*
 * Plain carrier for a lead type's color and width, used both as table defaults and as caller
 * overrides.
 */
using System.Drawing;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas
{
    internal class LeadTypeInfo
    {
        public Color Color;
        public int Width;
        public Lead_Type LeadType;
    }
}
