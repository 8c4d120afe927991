/*
 * Settings bag for a single lead: a color and a width stored under the given branch. The passed
 * table row supplies both defaults and the lead type.
 */
using System.Drawing;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas
{
    internal class LeadInfo : SettingsBag
    {
        private readonly ColorSetting _color;
        private readonly DWordSetting _width;

        public LeadInfo(SettingsBag owner, LeadTypeInfo defaultLeadInfo, RootKeys rootKey, string branch)
            : base(owner, rootKey, branch)
        {
            // Copied once from the default row and not stored with the other settings.
            // LeadConfiguration uses it as the dictionary key.
            LeadType = defaultLeadInfo.LeadType;

            AddSettingToBag(_color = new ColorSetting(this, RegKeyValueNames.LeadColor, defaultLeadInfo.Color));
            AddSettingToBag(_width = new DWordSetting(this, RegKeyValueNames.LeadWidth, defaultLeadInfo.Width));
        }

        public Color Color
        {
            get
            {
                return _color.ColorValue;
            }
            set
            {
                _color.Value = value;
            }
        }

        public int Width
        {
            get
            {
                return _width.DWordValue;
            }
            set
            {
                _width.Value = value;
            }
        }

        public Lead_Type LeadType { get; set; }
    }
}
