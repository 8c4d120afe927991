/*
 * Holds one color scheme as a settings bag: a name and six colors are separate settings, and a
 * lead configuration holds per-lead colors and widths. Each color property reads through
 * ColorSetting.ColorValue and writes a Color into the setting, which marks it dirty until Save.
 * Save and Reload act on the bag's own settings first and then on LeadSettings. The owner must be
 * the ColorSchemas collection, whose factories assign LeadSettings right after construction.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas
{
    /// <summary>
    /// With ClassInterfaceType.None, COM clients reach this class only through IColorScheme, not
    /// through a generated class interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    internal class ColorScheme : SettingsBag, IColorScheme
    {
        private readonly StringSetting _name;
        private readonly ColorSetting _recoilIndicatorColor;
        private readonly ColorSetting _pauseIndicatorColor;
        private readonly ColorSetting _targetZoneColor;
        private readonly ColorSetting _gridColor;
        private readonly ColorSetting _backColor;
        private readonly ColorSetting _foreColor;

        private readonly ColorSchemas _colorSchemas;

        internal ColorScheme(SettingsBag owner, int id, RootKeys rootKey, string branch)
            : base(owner, rootKey, branch)
        {
            // The cast throws InvalidCastException for any other owner; the reference backs the
            // ColorSchemas property.
            _colorSchemas = (ColorSchemas)owner;

            // A fresh DefaultSchemeInfo supplies the fallback value each setting returns until a
            // value is loaded or set.
            var defaultSchemeInfo = new DefaultSchemeInfo();
            Id = id;
            AddSettingToBag(_name = new StringSetting(this, RegKeyValueNames.Name, defaultSchemeInfo.Name));
            AddSettingToBag(_recoilIndicatorColor = new ColorSetting(this, RegKeyValueNames.RecoilIndicatorColor, defaultSchemeInfo.RecoilIndicatorColor));
            AddSettingToBag(_pauseIndicatorColor = new ColorSetting(this, RegKeyValueNames.PauseIndicatorColor, defaultSchemeInfo.PauseIndicatorColor));
            AddSettingToBag(_targetZoneColor = new ColorSetting(this, RegKeyValueNames.TargetZoneColor, defaultSchemeInfo.TargetZoneColor));
            AddSettingToBag(_gridColor = new ColorSetting(this, RegKeyValueNames.GridColor, defaultSchemeInfo.GridColor));
            AddSettingToBag(_backColor = new ColorSetting(this, RegKeyValueNames.BackColor, defaultSchemeInfo.BackColor));
            AddSettingToBag(_foreColor = new ColorSetting(this, RegKeyValueNames.ForeColor, defaultSchemeInfo.ForeColor));
        }


        public string Name
        {
            get { return _name.StringValue; }
            set { _name.Value = value; }
        }


        public Color GridColor
        {
            get
            {
                return _gridColor.ColorValue;
            }
            set
            {
                _gridColor.Value = value;
            }
        }

        public Color BackColor
        {
            get
            {
                return _backColor.ColorValue;
            }
            set
            {
                _backColor.Value = value;
            }
        }

        public Color ForeColor
        {
            get
            {
                return _foreColor.ColorValue;
            }
            set
            {
                _foreColor.Value = value;
            }
        }

        public Color RecoilIndicatorColor
        {
            get
            {
                return _recoilIndicatorColor.ColorValue;
            }
            set
            {
                _recoilIndicatorColor.Value = value;
            }
        }
        public Color PauseIndicatorColor
        {
            get
            {
                return _pauseIndicatorColor.ColorValue;
            }
            set
            {
                _pauseIndicatorColor.Value = value;
            }
        }
        public Color TargetZoneColor
        {
            get
            {
                return _targetZoneColor.ColorValue;
            }
            set
            {
                _targetZoneColor.Value = value;
            }
        }

        /// <summary>
        /// Null until the creator assigns it; Save, Reload and the lead accessors below all
        /// dereference it.
        /// </summary>
        public LeadConfiguration LeadSettings { get; set; }

        public void SetColor(Lead_Type leadType, Color color)
        {
            LeadSettings[leadType].Color = color;
        }

        public void SetWidth(Lead_Type leadType, int width)
        {
            LeadSettings[leadType].Width = width;
        }

        /// <summary>
        /// A lead missing from the configuration yields LeadConfiguration.DefaultLeadColor instead
        /// of failing; GetWidth below yields 1 in the same case.
        /// </summary>
        public Color GetColor(Lead_Type leadType)
        {
            LeadInfo foundItem;
            return LeadSettings.TryGetValue(leadType, out foundItem) ? foundItem.Color : LeadConfiguration.DefaultLeadColor;
        }


        public int GetWidth(Lead_Type leadType)
        {
            LeadInfo foundItem;
            return LeadSettings.TryGetValue(leadType, out foundItem) ? foundItem.Width : 1;
        }


        /// <summary>
        /// Fixed at construction and equal to the number in the scheme's subkey name, such as 3 for
        /// Scheme3. ColorSchemas uses it to find the subkey to delete and to pick the next free
        /// number.
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// Writes the scheme's own settings before its lead settings; Reload below keeps the same
        /// order.
        /// </summary>
        public override void Save()
        {
            base.Save();
            LeadSettings.Save();
        }


        public override void Reload()
        {
            base.Reload();
            LeadSettings.Reload();
        }


        public IColorSchemas ColorSchemas
        {
            get { return _colorSchemas; }
        }
    }
}
