/*
 * Wraps a color scheme from the settings bag for SDK callers. Color properties pass straight
 * through to the wrapped scheme. Renaming is checked against the owning ColorSchemeList under a
 * per-instance lock, and the per-lead color schemes are built once on first use and shared by
 * later calls.
 */
using System.ComponentModel;
using System.Drawing;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract;
using ObroRo.SDK.Exceptions;
using ObroRo.SDK.Types;

namespace ObroRo.SDK.Configuration.ConfigurationProxy
{
    internal class ColorScheme : IColorScheme
    {
        /// <summary>
        /// Guards both the rename check and the one-time creation of the lead scheme list.
        /// </summary>
        private readonly object _syncRoot;
        private readonly ColorSchemeList _colorSchemes;
        /// <summary>
        /// volatile, so the unlocked first check in GetOrLoadLeadColorSchemes sees a list only
        /// after it has been fully assigned.
        /// </summary>
        private volatile LeadColorSchemeList _leadColorSchemes;

        public ColorScheme(ColorSchemeList colorSchemes, LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract.IColorScheme colorScheme)
        {
            _syncRoot = new object();
            _colorSchemes = colorSchemes;
            ColorSchemeInternal = colorScheme;
        }

        /// <summary>
        /// Browsable(false) hides the raw settings object from property grids.
        /// </summary>
        [Browsable(false)]
        public LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract.IColorScheme ColorSchemeInternal { get; private set; }

        public string Name
        {
            get
            {
                return ColorSchemeInternal.Name;
            }
            set
            {
                lock (_syncRoot)
                {
                    // The existence check and the assignment share one lock, so two renames
                    // through this object cannot both pass the check before either writes; a taken
                    // name throws with a localized message naming it.
                    if (_colorSchemes.Exists(value))
                        throw new ColorSchemeNameAlreadyExistsException(string.Format(SDK.Resources.LocalizableStrings.ErrorColorSchemeNameAlreadyExists, value));
                    ColorSchemeInternal.Name = value;
                }
            }
        }

        public Color GridColor
        {
            get
            {
                return ColorSchemeInternal.GridColor;
            }
            set
            {
                ColorSchemeInternal.GridColor = value;
            }
        }

        public Color ForeColor
        {
            get
            {
                return ColorSchemeInternal.ForeColor;
            }
            set
            {
                ColorSchemeInternal.ForeColor = value;
            }
        }

        public Color PauseIndicatorColor
        {
            get
            {
                return ColorSchemeInternal.PauseIndicatorColor;
            }
            set
            {
                ColorSchemeInternal.PauseIndicatorColor = value;
            }
        }

        public Color TargetZoneIndicatorColor
        {
            get
            {
                // TargetZoneIndicatorColor maps to the scheme's TargetZoneColor.
                return ColorSchemeInternal.TargetZoneColor;
            }
            set
            {
                ColorSchemeInternal.TargetZoneColor = value;
            }
        }

        public ILeadColorScheme GetLeadColorScheme(SdkLeadType leadType)
        {
            return GetOrLoadLeadColorSchemes().GetLeadColorScheme(leadType);
        }

        [Browsable(false)]
        public ILeadColorSchemeList LeadColorSchemes
        {
            get
            {
                return GetOrLoadLeadColorSchemes();
            }
        }

        private LeadColorSchemeList GetOrLoadLeadColorSchemes()
        {
            // Double-checked: the common path reads the field without locking, and the second
            // check under the lock stops two threads from both building a list.
            if (_leadColorSchemes == null)
            {
                lock (_syncRoot)
                {
                    if (_leadColorSchemes == null)
                        _leadColorSchemes = new LeadColorSchemeList(ColorSchemeInternal);
                }
            }
            return _leadColorSchemes;
        }
    }
}
