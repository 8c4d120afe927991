/*
 * Keeps which colour scheme is active as a stored scheme name and resolves that name against the
 * supplied scheme collection each time it is read. The name lives in a single string setting
 * registered with the bag, and the collection is only ever searched by name or by index. When the
 * stored name matches no scheme, the getter falls back to the first scheme and writes its name
 * back into the setting.
 */
using System.Linq;

using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemasConfig.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Storage;


namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemasConfig
{
    internal class ColorSchemasConfig : SettingsBag, IColorSchemasConfig
    {
        #region Attributes

        private readonly IColorSchemas _colorSchemas;
        private readonly StringSetting _activeScheme;
        #endregion Attributes

        #region Ctors

        internal ColorSchemasConfig(SettingsBag owner, RootKeys rootKey, string location, IColorSchemas colorSchemas, string defaultSchemeName) : base(owner, rootKey, location)
        {
            // The assignment inside the call both keeps a typed reference for the property and
            // registers the setting, so the bag loads and saves it with its other settings.
            AddSettingToBag(_activeScheme = new StringSetting(this, RegKeyValueNames.ActiveScheme, defaultSchemeName, false));
            _colorSchemas = colorSchemas;
        }

        #endregion Ctors

        #region ISettingBags

        #region IColorSchemasConfig

        public IColorScheme ActiveScheme
        {
            get
            {
                var currentActiveScheme = _activeScheme.StringValue;

                var activeScheme = _colorSchemas.FirstOrDefault(colorScheme => colorScheme.Name == currentActiveScheme);

                // An unknown or renamed stored name lands here, and the first scheme becomes the
                // active one.
                if (activeScheme == null)
                {
                    activeScheme = _colorSchemas[0];
                    _activeScheme.Value = activeScheme.Name;
                }

                return activeScheme;
            }
            set
            {
                // A null scheme stores a null name, so the next read falls back to the first
                // scheme unless some scheme's name is itself null.
                _activeScheme.Value = value == null ? null : value.Name;
            }
        }

        #endregion IColorSchemasConfig

        #endregion ISettingBags

    }

}
