/*
 * Keeps one shared collection of color schemes, each stored under a subkey named Scheme plus its
 * number below the collection's registry branch. Construction loads the stored schemes; if there
 * are none, it fills the collection from a built-in table of five default schemes and saves them
 * at once. The first two table entries are also built as standalone schemes, served by
 * DefaultLp15Scheme and DefaultPrintScheme. Add changes memory only. Remove queues a scheme, and
 * Save deletes its subkey before writing every remaining scheme. Reload drops that queue and loads
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.Resources;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas
{
    internal class ColorSchemas : DynamicSettingsBagCollection<IColorScheme>, IColorSchemas
    {
        /// <summary>
        /// Created by the first call to GetColorSchemas and returned by every later call.
        /// </summary>
        private static ColorSchemas _colorSchemasInstance;
        /// <summary>
        /// Prefix of each scheme's subkey name; the subkey overload of CreateColorScheme strips it
        /// to recover the number.
        /// </summary>
        private const string Scheme = "Scheme";
        /// <summary>
        /// Width bounds reported through MaxTraceWidth and MinTraceWidth.
        /// </summary>
        private const int MaximumTraceWidth = 5;
        private const int MinimumTraceWidth = 1;
        /// <summary>
        /// How many leading entries of SchemeInfoDefaults become standalone standard schemes: index
        /// 0 (Id 1) and index 1 (Id 2).
        /// </summary>
        private const int StandardColorSchemasCount = 2;
        /// <summary>
        /// Five built-in schemes with Ids 1 to 5; each Id is also the number in its subkey name, so
        /// Id 1 lives under Scheme1. Each entry lists the same ten lead types at width 1, with
        /// white back color and black fore color. Entries differ in name and grid color, and Id 1
        /// also has its own lead II color. Target zone, pause and recoil indicator colors are not
        /// set here, so schemes built from the table copy whatever DefaultSchemeInfo starts with.
        /// </summary>
        private static readonly DefaultSchemeInfo[] SchemeInfoDefaults =
        {
            new DefaultSchemeInfo
            {
                Id = 1,
                Name = LocalizableStrings.DefaultScheme,
                GridColor = Color.FromArgb(255, 176, 216),
                BackColor = Color.FromArgb(255, 255, 255),
                ForeColor = Color.FromArgb(0, 0, 0),
                LeadTypesInfo = new []
                {
                    new LeadTypeInfo
                    {
                        // MONITOR - DefaultBlackLead = RGB(0,0,0),
                        // FONT_COLOR = RGB(0,0,0),
                        Color = Color.FromArgb(0,0,0),
                        Width = 1,
                        LeadType = Lead_Type.LEAD_MONITOR
                    },

                    new LeadTypeInfo
                    {
                        // II - RGB(0,185,0),
                        Color = Color.FromArgb(0,185,0),
                        Width = 1,
                        LeadType = Lead_Type.LEAD_II
                    },

                    new LeadTypeInfo
                    {
                        // V - RGB(83,83,255),
                        Color = Color.FromArgb(83,83,255),
                        Width = 1,
                        LeadType = Lead_Type.LEAD_V
                    },

                    new LeadTypeInfo
                    {
                        // I - RGB(176,176,0),
                        Color = Color.FromArgb(176,176,0),
                        Width = 1,
                        LeadType = Lead_Type.LEAD_I
                    },

                    new LeadTypeInfo
                    {
                        // III - RGB(255,117,51),
                        Color = Color.FromArgb(255,117,51),
                        Width = 1,
                        LeadType = Lead_Type.LEAD_III
                    },

                    new LeadTypeInfo
                    {
                        // ICP - RGB(0,0,255),
                        Color = Color.FromArgb(0,0,255),
                        LeadType = Lead_Type.LEAD_ICP,
                        Width = 1
                    },

                    new LeadTypeInfo
                    {
                        // SPO2RED - RGB(176,0,0),
                        Color = Color.FromArgb(176,0,0),
                        LeadType = Lead_Type.LEAD_SPO2RED,
                        Width = 1
                    },

                    new LeadTypeInfo
                    {
                        // SPO2IR - RGB(0,128,0),
                        Color = Color.FromArgb(0,128,0),
                        LeadType = Lead_Type.LEAD_SPO2IR,
                        Width = 1
                    },

                    new LeadTypeInfo
                    {
                        // RESP - RGB(128,0,128),
                        Color = Color.FromArgb(128,0,128),
                        LeadType = Lead_Type.LEADTYPE_IMPEDANCE,
                        Width = 1
                    },

                    new LeadTypeInfo
                    {
                        // NIBP - RGB(0,128,128),
                        Color = Color.FromArgb(0,128,128),
                        LeadType = Lead_Type.LEAD_NIBP,
                        Width = 1
                    }
                }
            },

            new DefaultSchemeInfo
            {
                Id = 2,
                Name = LocalizableStrings.BlackAndWhiteGrayGrid,
                GridColor = Color.FromArgb(192, 192, 192),
                BackColor = Color.FromArgb(255, 255, 255),
                ForeColor = Color.FromArgb(0, 0, 0),
                LeadTypesInfo = new []
                {
                    new LeadTypeInfo
                    {
                        // MONITOR - DefaultBlackLead = RGB(0,0,0),
                        // FONT_COLOR = RGB(0,0,0),
                        Color = Color.FromArgb(0,0,0),
                        Width = 1,
                        LeadType = Lead_Type.LEAD_MONITOR
                    },

                    new LeadTypeInfo
                    {
                        // II - RGB(40,165,27),
                        Color = Color.FromArgb(40,165,27),
                        Width = 1,
                        LeadType = Lead_Type.LEAD_II
                    },

                    new LeadTypeInfo
                    {
                        // V - RGB(83,83,255),
                        Color = Color.FromArgb(83,83,255),
                        Width = 1,
                        LeadType = Lead_Type.LEAD_V
                    },

                    new LeadTypeInfo
                    {
                        // I - RGB(176,176,0),
                        Color = Color.FromArgb(176,176,0),
                        Width = 1,
                        LeadType = Lead_Type.LEAD_I
                    },

                    new LeadTypeInfo
                    {
                        // III - RGB(255,117,51),
                        Color = Color.FromArgb(255,117,51),
                        Width = 1,
                        LeadType = Lead_Type.LEAD_III
                    },

                    new LeadTypeInfo
                    {
                        // ICP - RGB(0,0,255),
                        Color = Color.FromArgb(0,0,255),
                        LeadType = Lead_Type.LEAD_ICP,
                        Width = 1
                    },

                    new LeadTypeInfo
                    {
                        // SPO2RED - RGB(176,0,0),
                        Color = Color.FromArgb(176,0,0),
                        LeadType = Lead_Type.LEAD_SPO2RED,
                        Width = 1
                    },

                    new LeadTypeInfo
                    {
                        // SPO2IR - RGB(0,128,0),
                        Color = Color.FromArgb(0,128,0),
                        LeadType = Lead_Type.LEAD_SPO2IR,
                        Width = 1
                    },

                    new LeadTypeInfo
                    {
                        // RESP - RGB(128,0,128),
                        Color = Color.FromArgb(128,0,128),
                        LeadType = Lead_Type.LEADTYPE_IMPEDANCE,
                        Width = 1
                    },

                    new LeadTypeInfo
                    {
                        // NIBP - RGB(0,128,128),
                        Color = Color.FromArgb(0,128,128),
                        LeadType = Lead_Type.LEAD_NIBP,
                        Width = 1
                    }
                }
            },


            new DefaultSchemeInfo
            {
                Id = 3,
                Name = LocalizableStrings.BlackAndWhiteRedGrid,
                GridColor = Color.FromArgb(255, 188, 188),
                BackColor = Color.FromArgb(255, 255, 255),
                ForeColor = Color.FromArgb(0, 0, 0),
                LeadTypesInfo = new []
                {
                    new LeadTypeInfo
                    {
                        // MONITOR - DefaultBlackLead = RGB(0,0,0),
                        // FONT_COLOR = RGB(0,0,0),
                        Color = Color.FromArgb(0,0,0),
                        Width = 1,
                        LeadType = Lead_Type.LEAD_MONITOR
                    },

                    new LeadTypeInfo
                    {
                        // II - RGB(40,165,27),
                        Color = Color.FromArgb(40,165,27),
                        Width = 1,
                        LeadType = Lead_Type.LEAD_II
                    },

                    new LeadTypeInfo
                    {
                        // V - RGB(83,83,255),
                        Color = Color.FromArgb(83,83,255),
                        Width = 1,
                        LeadType = Lead_Type.LEAD_V
                    },

                    new LeadTypeInfo
                    {
                        // I - RGB(176,176,0),
                        Color = Color.FromArgb(176,176,0),
                        Width = 1,
                        LeadType = Lead_Type.LEAD_I
                    },

                    new LeadTypeInfo
                    {
                        // III - RGB(255,117,51),
                        Color = Color.FromArgb(255,117,51),
                        Width = 1,
                        LeadType = Lead_Type.LEAD_III
                    },

                    new LeadTypeInfo
                    {
                        // ICP - RGB(0,0,255),
                        Color = Color.FromArgb(0,0,255),
                        LeadType = Lead_Type.LEAD_ICP,
                        Width = 1
                    },

                    new LeadTypeInfo
                    {
                        // SPO2RED - RGB(176,0,0),
                        Color = Color.FromArgb(176,0,0),
                        LeadType = Lead_Type.LEAD_SPO2RED,
                        Width = 1
                    },

                    new LeadTypeInfo
                    {
                        // SPO2IR - RGB(0,128,0),
                        Color = Color.FromArgb(0,128,0),
                        LeadType = Lead_Type.LEAD_SPO2IR,
                        Width = 1
                    },

                    new LeadTypeInfo
                    {
                        // RESP - RGB(128,0,128),
                        Color = Color.FromArgb(128,0,128),
                        LeadType = Lead_Type.LEADTYPE_IMPEDANCE,
                        Width = 1
                    },

                    new LeadTypeInfo
                    {
                        // NIBP - RGB(0,128,128),
                        Color = Color.FromArgb(0,128,128),
                        LeadType = Lead_Type.LEAD_NIBP,
                        Width = 1
                    }
                }
            },

            new DefaultSchemeInfo
            {
                Id = 4,
                Name = LocalizableStrings.BlackAndWhiteBlueGrid,
                GridColor = Color.FromArgb(0, 0, 255),
                BackColor = Color.FromArgb(255, 255, 255),
                ForeColor = Color.FromArgb(0, 0, 0),
                LeadTypesInfo = new []
                {
                    new LeadTypeInfo
                    {
                        // MONITOR - DefaultBlackLead = RGB(0,0,0),
                        // FONT_COLOR = RGB(0,0,0),
                        Color = Color.FromArgb(0,0,0),
                        Width = 1,
                        LeadType = Lead_Type.LEAD_MONITOR
                    },

                    new LeadTypeInfo
                    {
                        // II - RGB(40,165,27),
                        Color = Color.FromArgb(40,165,27),
                        Width = 1,
                        LeadType = Lead_Type.LEAD_II
                    },

                    new LeadTypeInfo
                    {
                        // V - RGB(83,83,255),
                        Color = Color.FromArgb(83,83,255),
                        Width = 1,
                        LeadType = Lead_Type.LEAD_V
                    },

                    new LeadTypeInfo
                    {
                        // I - RGB(176,176,0),
                        Color = Color.FromArgb(176,176,0),
                        Width = 1,
                        LeadType = Lead_Type.LEAD_I
                    },

                    new LeadTypeInfo
                    {
                        // III - RGB(255,117,51),
                        Color = Color.FromArgb(255,117,51),
                        Width = 1,
                        LeadType = Lead_Type.LEAD_III
                    },

                    new LeadTypeInfo
                    {
                        // ICP - RGB(0,0,255),
                        Color = Color.FromArgb(0,0,255),
                        LeadType = Lead_Type.LEAD_ICP,
                        Width = 1
                    },

                    new LeadTypeInfo
                    {
                        // SPO2RED - RGB(176,0,0),
                        Color = Color.FromArgb(176,0,0),
                        LeadType = Lead_Type.LEAD_SPO2RED,
                        Width = 1
                    },

                    new LeadTypeInfo
                    {
                        // SPO2IR - RGB(0,128,0),
                        Color = Color.FromArgb(0,128,0),
                        LeadType = Lead_Type.LEAD_SPO2IR,
                        Width = 1
                    },

                    new LeadTypeInfo
                    {
                        // RESP - RGB(128,0,128),
                        Color = Color.FromArgb(128,0,128),
                        LeadType = Lead_Type.LEADTYPE_IMPEDANCE,
                        Width = 1
                    },

                    new LeadTypeInfo
                    {
                        // NIBP - RGB(0,128,128),
                        Color = Color.FromArgb(0,128,128),
                        LeadType = Lead_Type.LEAD_NIBP,
                        Width = 1
                    }
                }
            },

            new DefaultSchemeInfo
            {
                Id = 5,
                Name = LocalizableStrings.BlackAndWhiteNoGrid,
                GridColor = Color.FromArgb(255, 255, 255),
                BackColor = Color.FromArgb(255, 255, 255),
                ForeColor = Color.FromArgb(0, 0, 0),
                LeadTypesInfo = new []
                {
                    new LeadTypeInfo
                    {
                        // MONITOR - DefaultBlackLead = RGB(0,0,0),
                        // FONT_COLOR = RGB(0,0,0),
                        Color = Color.FromArgb(0,0,0),
                        Width = 1,
                        LeadType = Lead_Type.LEAD_MONITOR
                    },

                    new LeadTypeInfo
                    {
                        // II - RGB(40,165,27),
                        Color = Color.FromArgb(40,165,27),
                        Width = 1,
                        LeadType = Lead_Type.LEAD_II
                    },

                    new LeadTypeInfo
                    {
                        // V - RGB(83,83,255),
                        Color = Color.FromArgb(83,83,255),
                        Width = 1,
                        LeadType = Lead_Type.LEAD_V
                    },

                    new LeadTypeInfo
                    {
                        // I - RGB(176,176,0),
                        Color = Color.FromArgb(176,176,0),
                        Width = 1,
                        LeadType = Lead_Type.LEAD_I
                    },

                    new LeadTypeInfo
                    {
                        // III - RGB(255,117,51),
                        Color = Color.FromArgb(255,117,51),
                        Width = 1,
                        LeadType = Lead_Type.LEAD_III
                    },

                    new LeadTypeInfo
                    {
                        // ICP - RGB(0,0,255),
                        Color = Color.FromArgb(0,0,255),
                        LeadType = Lead_Type.LEAD_ICP,
                        Width = 1
                    },

                    new LeadTypeInfo
                    {
                        // SPO2RED - RGB(176,0,0),
                        Color = Color.FromArgb(176,0,0),
                        LeadType = Lead_Type.LEAD_SPO2RED,
                        Width = 1
                    },

                    new LeadTypeInfo
                    {
                        // SPO2IR - RGB(0,128,0),
                        Color = Color.FromArgb(0,128,0),
                        LeadType = Lead_Type.LEAD_SPO2IR,
                        Width = 1
                    },

                    new LeadTypeInfo
                    {
                        // RESP - RGB(128,0,128),
                        Color = Color.FromArgb(128,0,128),
                        LeadType = Lead_Type.LEADTYPE_IMPEDANCE,
                        Width = 1
                    },

                    new LeadTypeInfo
                    {
                        // NIBP - RGB(0,128,128),
                        Color = Color.FromArgb(0,128,128),
                        LeadType = Lead_Type.LEAD_NIBP,
                        Width = 1
                    }
                }
            }
        };

        /// <summary>
        /// Standalone schemes built by ReloadData from the first StandardColorSchemasCount
        /// defaults; they are not members of the stored collection. The list is static and only
        /// appended to, so indexes 0 and 1 keep returning the objects from the first load even
        /// after Reload appends more.
        /// </summary>
        private static readonly List<IColorScheme> StandardColorSchemas = new List<IColorScheme>(StandardColorSchemasCount);

        /// <summary>
        /// Per process ctor
        /// </summary>
        public static ColorSchemas GetColorSchemas(SettingsBag owner, RootKeys rootKey, string location)
        {
            // The arguments are used only on the first call; later calls get the existing instance
            // whatever they pass.
            return _colorSchemasInstance ?? (_colorSchemasInstance = new ColorSchemas(owner, rootKey, location));
        }

        // storage for schemas we need to delete on next save
        private readonly List<IColorScheme> _schemasToDelete = new List<IColorScheme>(0);

        /// <summary>
        /// Loading runs inside the constructor, so creating the collection reads storage and, when
        /// nothing is stored, writes the five defaults.
        /// </summary>
        internal ColorSchemas(SettingsBag owner, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
            ReloadData();
        }

        /// <summary>
        /// Called by the constructor and by Reload. The empty check at the end runs only after the
        /// stored schemes have been read, so defaults are added only when storage held none.
        /// </summary>
        private void ReloadData()
        {
            // Init standard schemas
            for (var i = 0; i < StandardColorSchemasCount; i++)
            {
                // These schemes get their values from the defaults table through the setters. The
                // setters mark each color setting initialized, so reading their colors returns the
                // table values without a reload from storage.
                StandardColorSchemas.Add(CreateColorScheme(SchemeInfoDefaults[i]));
            }

            // Init other schema
            ReloadNonDirtyData(CreateColorScheme);

            // If no other schemas, prefill with defaults
            if (SettingsBagCollection.Count == 0)
            {
                // Runs only when the load found no schemes. All five defaults are added, and Save
                // writes them as Scheme1 to Scheme5, so they exist in storage for the next load.
                SettingsBagCollection.AddRange(SchemeInfoDefaults.Select(CreateColorScheme));
                Save();
            }
        }

        public void Add(IColorScheme colorScheme)
        {
            // There is no duplicate or Id check. The scheme is written on the next Save, which
            // saves every member of the collection.
            SettingsBagCollection.Add(colorScheme);
        }

        public void Remove(IColorScheme colorScheme)
        {
            // Only a scheme that was actually in the collection is queued, so removing an unknown
            // or already removed scheme queues nothing. The stored subkey stays until Save runs.
            if (SettingsBagCollection.Remove(colorScheme))
                _schemasToDelete.Add(colorScheme);
        }

        public IColorScheme CreateNew(string name)
        {
            // The Id follows the highest Id in the collection. For example, if the highest is 5
            // the new subkey is "Scheme6" and the parsed Id is 6. The result is not added to the collection.
            var id = SettingsBagCollection.Select(it => it.Id).DefaultIfEmpty(0).Max();
            var subKey = BuildSubKeyName(id + 1);
            var branch = RegistryBranchProvider.ComposePath(RegistryBranch, subKey);
            // Uses the subkey overload, which parses the Id back out of subKey and creates the
            // lead configuration without the defaults table.
            var colorScheme = CreateColorScheme(subKey, RootKey, branch);
            // The caller must pass the result to Add for Save to write it, since Save walks only
            // the collection.
            colorScheme.Name = name;
            return colorScheme;
        }

        /// <summary>
        /// DispId 0 makes this indexer the default member for COM dispatch clients. An index at or
        /// past Count returns null instead of throwing.
        /// </summary>
        [DispId(0)]
        public IColorScheme this[int idx]
        {
            get { return idx < SettingsBagCollection.Count ? SettingsBagCollection[idx] : null; }
        }

        [DispId(1)]
        public int Count
        {
            get { return SettingsBagCollection.Count; }
        }

        /// <summary>
        /// DispId -4 marks the enumerator that COM clients use for For Each style iteration.
        /// </summary>
        [DispId(-4)]
        public IEnumerator GetEnumerator()
        {
            return SettingsBagCollection.GetEnumerator();
        }

        /// <summary>
        /// Index 0 of the standard list, built from the Id 1 default. Like DefaultPrintScheme, it
        /// is a separate object from the scheme held in the collection, even though both point at
        /// the same subkey.
        /// </summary>
        public IColorScheme DefaultLp15Scheme
        {
            get { return InitColorScheme(0); }
        }
        public IColorScheme DefaultPrintScheme
        {
            get { return InitColorScheme(1); }
        }

        /// <summary>
        /// The constructor fills the static list, so both indexes exist by the time an instance
        /// property calls this.
        /// </summary>
        private static IColorScheme InitColorScheme(int index)
        {
            return StandardColorSchemas.ElementAt(index);
        }

        #region IEnumerable Members
        /// <summary>
        /// Explicit generic enumerator over the same collection that the COM-visible non-generic
        /// enumerator walks.
        /// </summary>
        IEnumerator<IColorScheme> IEnumerable<IColorScheme>.GetEnumerator()
        {
            return SettingsBagCollection.Cast<IColorScheme>().GetEnumerator();
        }
        #endregion

        private ColorScheme CreateColorScheme(string schemeId, RootKeys rootKey, string branch)
        {
            // Substring drops the Scheme prefix and the rest is parsed with the invariant culture,
            // so Scheme12 gives Id 12. A name shorter than the prefix makes Substring throw, and a
            // non-numeric rest, including an empty one, makes Convert throw FormatException.
            var id = Convert.ToInt32(schemeId.Substring(Scheme.Length), CultureInfo.InvariantCulture);
            var targetColorScheme = new ColorScheme(this, id, rootKey, branch)
            {
                LeadSettings = LeadConfiguration.CreateLeadConfiguration(this, rootKey, branch)
            };

            return targetColorScheme;
        }

        private IColorScheme CreateColorScheme(DefaultSchemeInfo schemeInfoDefault)
        {
            // The scheme and its lead configuration both use the branch of subkey Scheme plus the
            // table Id, for example Scheme3 for Id 3. Every color goes through a ColorSetting
            // setter, so each is marked dirty and initialized and Save will write it.
            var colorScheme = new ColorScheme(this, schemeInfoDefault.Id, RootKey, RegistryBranchProvider.ComposePath(RegistryBranch, BuildSubKeyName(schemeInfoDefault.Id)))
            {
                Name = schemeInfoDefault.Name,
                BackColor = schemeInfoDefault.BackColor,
                GridColor = schemeInfoDefault.GridColor,
                ForeColor = schemeInfoDefault.ForeColor,
                TargetZoneColor = schemeInfoDefault.TargetZoneColor,
                PauseIndicatorColor = schemeInfoDefault.PauseIndicatorColor,
                RecoilIndicatorColor = schemeInfoDefault.RecoilIndicatorColor,
                LeadSettings = LeadConfiguration.CreateLeadConfiguration(this, RootKey, RegistryBranchProvider.ComposePath(RegistryBranch, BuildSubKeyName(schemeInfoDefault.Id)), schemeInfoDefault.LeadTypesInfo)
            };

            return colorScheme;
        }

        /// <summary>
        /// Gives Scheme plus the decimal id, so 6 becomes Scheme6. Every subkey path here is built
        /// this way, which keeps names in step with the parse in CreateColorScheme.
        /// </summary>
        private static string BuildSubKeyName(int id)
        {
            var sb = new StringBuilder();
            sb.Append(Scheme);
            sb.Append(id);
            return sb.ToString();
        }

        public override void Reload()
        {
            // Pending deletions are dropped first, so schemes removed since the last Save keep
            // their stored subkeys.
            _schemasToDelete.Clear();
            ReloadData();
        }

        public override void Save()
        {
            // Deletions run before any scheme is saved. If CreateNew reused the number of a
            // removed scheme, the old subkey tree is deleted first and the new scheme is written
            // afterwards, so the new data survives.
            _schemasToDelete.ForEach(it =>
            {
                var subKeyPath = RegistryBranchProvider.ComposePath(RegistryBranch, BuildSubKeyName(it.Id));
                // The existence check skips subkeys that were never written, such as a scheme
                // created and removed before its first Save.
                if (RegistryHelper.IsKeyExist(RootKey, subKeyPath))
                    RegistryHelper.DeleteSubKeyTree(RootKey, subKeyPath);
            });
            // Clearing after the loop means a second Save does not repeat the deletions.
            _schemasToDelete.Clear();

            // Each scheme saves its own settings and then its lead settings.
            SettingsBagCollection.ForEach(it => it.Save());
        }

        /// <summary>
        /// Fixed bounds of 1 to 5 taken from the constants above.
        /// </summary>
        public int MaxTraceWidth
        {
            get { return MaximumTraceWidth; }
        }
        public int MinTraceWidth
        {
            get { return MinimumTraceWidth; }
        }
    }
}
