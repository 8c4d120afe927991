/*
 * Translates the active display and print color schemes between the configuration's scheme objects
 * and SDK IColorScheme items, through one ColorSchemeList per instance. Getters map the stored
 * active scheme to its list item. Setters map the SDK item back with GetItem and store the result
 * as the active scheme. The list is created on first need, under SyncRoot, and passed to Add.
 */
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract;

namespace ObroRo.SDK.Configuration.ConfigurationProxy
{
    internal class ColorSchemesConfiguration : SettingsStorageManager, IColorSchemesConfiguration
    {
        private volatile ColorSchemeList _colorSchemes;

        public ColorSchemesConfiguration(IProductConfiguration productConfiguration)
            : base(productConfiguration)
        {
        }

        private IColorScheme GetSdkColorScheme(LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract.IColorScheme colorScheme)
        {
            return GetOrLoadColorSchemes().GetItem(colorScheme);
        }

        /// <summary>
        /// Every getter, setter and ColorSchemes go through this method. The inner null check under
        /// the lock means only one list is created even when threads race.
        /// </summary>
        private ColorSchemeList GetOrLoadColorSchemes()
        {
            if (_colorSchemes == null)
            {
                lock (SyncRoot)
                {
                    if (_colorSchemes == null)
                    {
                        Add(_colorSchemes = new ColorSchemeList(ProductConfiguration));
                    }
                }
            }
            return _colorSchemes;
        }

        public IColorScheme DisplayColorScheme
        {
            get { return GetSdkColorScheme(ProductConfiguration.FeatureSpecificSettings.DisplayColorSchemasConfig.ActiveScheme); }
            set { ProductConfiguration.FeatureSpecificSettings.DisplayColorSchemasConfig.ActiveScheme = GetOrLoadColorSchemes().GetItem(value); }
        }

        public IColorScheme PrintColorScheme
        {
            get { return GetSdkColorScheme(ProductConfiguration.FeatureSpecificSettings.PrintColorSchemasConfig.ActiveScheme); }
            set { ProductConfiguration.FeatureSpecificSettings.PrintColorSchemasConfig.ActiveScheme = GetOrLoadColorSchemes().GetItem(value); }
        }

        public IColorSchemeList ColorSchemes
        {
            get { return GetOrLoadColorSchemes(); }
        }
    }
}
