/*
 * Keeps a list of SDK ColorScheme wrappers in step with a product configuration's color schemas.
 * The constructor takes the schema collection and calls Reload to wrap each existing schema.
 * AddNew and Remove change both the wrapper list and the backing collection, while Reload discards
 * the wrappers and builds new ones. Lookups match by name or by object identity under SyncRoot.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ObroRo.SDK.Resources;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract;
using ObroRo.SDK.Exceptions;

namespace ObroRo.SDK.Configuration.ConfigurationProxy
{
    internal sealed class ColorSchemeList : SettingsStorageManager, IColorSchemeList
    {
        private readonly IColorSchemas _colorSchemes;

        private readonly List<ColorScheme> _colorSchemesList = new List<ColorScheme>();

        public ColorSchemeList(IProductConfiguration productConfiguration)
            : base(productConfiguration)
        {
            _colorSchemes = productConfiguration.FeatureSpecificSettings.ColorSchemas;
            Reload();
        }

        public IColorScheme AddNew(string schemeName)
        {
            lock (SyncRoot)
            {
                // Names are compared with ordinal, case-sensitive string equality, so "Red" and
                // "red" count as different schemes.
                if (Exists(schemeName))
                {
                    throw new ColorSchemeNameAlreadyExistsException(
                        string.Format(LocalizableStrings.ErrorColorSchemeNameAlreadyExists, schemeName));
                }

                // The schema is added to the backing collection before its wrapper is made, so
                // both lists gain the entry together.
                var colorscheme = _colorSchemes.CreateNew(schemeName);
                _colorSchemes.Add(colorscheme);

                var result = new ColorScheme(this, colorscheme);
                _colorSchemesList.Add(result);
                return result;
            }
        }

        public bool Exists(string schemeName)
        {
            lock (SyncRoot)
            {
                return _colorSchemesList.Any(it => it.Name == schemeName);
            }
        }

        public int Count
        {
            get { return _colorSchemesList.Count; }
        }

        public bool Remove(IColorScheme colorScheme)
        {
            lock (SyncRoot)
            {
                // CanRemove only checks that more than one scheme exists, so removing the last
                // remaining scheme always throws here.
                if (!CanRemove(colorScheme))
                {
                    throw new SdkConfigurationException(string.Format(LocalizableStrings.ErrorColorSchemeCannotBeRemoved, colorScheme.Name));
                }

                var sdkScheme = colorScheme as ColorScheme;

                // An object that is not a ColorScheme, or a wrapper not in the current list (such
                // as one from before the last Reload), returns false and leaves the backing
                // collection untouched.
                if ((sdkScheme == null) 
                        || !_colorSchemesList.Remove(sdkScheme))
                {
                    return false;   
                }

                _colorSchemes.Remove(sdkScheme.ColorSchemeInternal);
                return true;
            }
        }

        public IColorScheme GetColorScheme(string name)
        {
            lock (SyncRoot)
            {
                // Single throws InvalidOperationException when no scheme, or more than one, has
                // this name.
                return _colorSchemesList.Where(it => it.Name == name).Single();
            }
        }

        public override bool IsDirty
        {
            get
            {
                lock (SyncRoot)
                {
                    // Dirty when the base settings are dirty or any single scheme has unsaved
                    // changes.
                    return base.IsDirty || _colorSchemesList.Any(it => it.ColorSchemeInternal.IsDirty);    
                }
            }
        }

        public override void Reload()
        {
            lock (SyncRoot)
            {
                base.Reload();
                // Wrappers handed out before this point are dropped, so identity lookups such as
                // GetItem and Remove no longer find them.
                _colorSchemesList.Clear();

                foreach (LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract.IColorScheme colorScheme in _colorSchemes)
                {
                    _colorSchemesList.Add(new ColorScheme(this, colorScheme));
                }
            }
        }

        public IColorScheme this[int index]
        {
            get { return _colorSchemesList[index]; }
        }

        public IColorScheme GetItem(LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract.IColorScheme colorScheme)
        {
            lock (SyncRoot)
            {
                // Matches by reference and returns null when no wrapper holds this backing schema.
                return _colorSchemesList.SingleOrDefault(it => it.ColorSchemeInternal == colorScheme);
            }
        }

        public LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract.IColorScheme GetItem(IColorScheme colorScheme)
        {
            lock (SyncRoot)
            {
                // Unlike the other overload, this throws InvalidOperationException when the
                // wrapper is not in the list.
                return _colorSchemesList.Single(it => it == colorScheme).ColorSchemeInternal;    
            }
        }

        IEnumerator<IColorScheme> IEnumerable<IColorScheme>.GetEnumerator()
        {
            return _colorSchemesList.GetEnumerator();
        }

        public bool CanRemove(IColorScheme colorScheme)
        {
            return _colorSchemesList.Count > 1;
        }

        public IEnumerator GetEnumerator()
        {
            return _colorSchemesList.GetEnumerator();
        }
    }
}
