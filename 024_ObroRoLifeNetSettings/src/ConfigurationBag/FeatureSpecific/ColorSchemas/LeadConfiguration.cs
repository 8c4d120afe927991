/*
 * Holds one settings bag for each lead type, keyed by Lead_Type, each stored under its own
 * subbranch of the schema location. One constructor builds entries for every type in the default
 * table. The other builds entries only for the caller's types that also appear in that table, and
 * overwrites their color and width with the caller's values. Lookups go through TryGetValue, which
 * first folds alias types onto the type whose entry they share. Reload and Save are passed on to
 * every per-lead bag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas
{
    /// <summary>
    /// This class provides a strongly typed wrapper over
    /// the color schema for the monitor screen.
    /// </summary>
    internal class LeadConfiguration : SettingsBag, IEnumerable
    {
        public const int DefaultLeadWidth = 1;

        /// <summary>
        /// Must stay declared above LeadsDefault: static fields initialize in textual order, so
        /// moving it below would leave those table rows with an empty Color. DefaultSchemeInfo also
        /// uses it as the scheme's fore color.
        /// </summary>
        public static readonly Color DefaultLeadColor = Color.Black;

        /// <summary>
        /// Only types listed here can ever get an entry, and each row's color and width become that
        /// lead's default values. Alias types have no row of their own.
        /// </summary>
        private static readonly LeadTypeInfo[] LeadsDefault =
        {
            new LeadTypeInfo { LeadType = Lead_Type.LEAD_MONITOR, Color = DefaultLeadColor, Width = DefaultLeadWidth },
            new LeadTypeInfo { LeadType = Lead_Type.LEAD_II, Color = Color.FromArgb(0, 185, 0), Width = DefaultLeadWidth },
            new LeadTypeInfo { LeadType = Lead_Type.LEAD_I, Color = Color.FromArgb(176, 176, 00), Width = DefaultLeadWidth },
            new LeadTypeInfo { LeadType = Lead_Type.LEAD_V, Color = Color.FromArgb(83, 83, 255), Width = DefaultLeadWidth },
            new LeadTypeInfo { LeadType = Lead_Type.LEAD_ICP, Color = Color.FromArgb(0, 0, 255), Width = DefaultLeadWidth },
            new LeadTypeInfo { LeadType = Lead_Type.LEAD_SPO2RED, Color = Color.FromArgb(176, 0, 0), Width = DefaultLeadWidth },
            new LeadTypeInfo { LeadType = Lead_Type.LEAD_SPO2IR, Color = Color.FromArgb(0, 128, 0), Width = DefaultLeadWidth },
            new LeadTypeInfo { LeadType = Lead_Type.LEADTYPE_IMPEDANCE, Color = Color.FromArgb(128, 0, 128), Width = DefaultLeadWidth },
            new LeadTypeInfo { LeadType = Lead_Type.LEAD_NIBP, Color = Color.FromArgb(0, 128, 128), Width = DefaultLeadWidth },
            new LeadTypeInfo { LeadType = Lead_Type.LEAD_III, Color = Color.FromArgb(255, 117, 51), Width = DefaultLeadWidth },
            new LeadTypeInfo { LeadType = Lead_Type.LEADTYPE_CO2, Color = DefaultLeadColor, Width = DefaultLeadWidth },
            new LeadTypeInfo { LeadType = Lead_Type.LEADTYPE_DEPTH, Color = DefaultLeadColor, Width = DefaultLeadWidth },
            new LeadTypeInfo { LeadType = Lead_Type.COMPRESSION_RATE, Color = DefaultLeadColor, Width = DefaultLeadWidth }
        };

        // Lead types that share the color schema of another lead type.
        private static readonly Dictionary<Lead_Type, Lead_Type> LeadTypeAliasMap = new Dictionary<Lead_Type, Lead_Type>
                                                                                      {
                                                                                          { Lead_Type.LEAD_SPARE, Lead_Type.LEAD_MONITOR },
                                                                                          { Lead_Type.LEAD_AVF, Lead_Type.LEAD_I },
                                                                                          { Lead_Type.LEAD_IIIa, Lead_Type.LEAD_V },
                                                                                          { Lead_Type.LEADTYPE_ECG, Lead_Type.LEAD_MONITOR },
                                                                                          { Lead_Type.LEADTYPE_IP, Lead_Type.LEAD_ICP },
                                                                                          { Lead_Type.SP02, Lead_Type.LEAD_SPO2RED }
                                                                                      };

        /// <summary>
        /// One entry per table lead type, never per alias; each key equals the LeadInfo's own
        /// LeadType.
        /// </summary>
        private readonly Dictionary<Lead_Type, LeadInfo> _leadColorSchemas;

        internal LeadConfiguration(SettingsBag owner, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
            // Each lead's subbranch is named by the lead type's integer value in decimal, composed
            // onto this configuration's location. Each entry takes the table row's color and width
            // as defaults.
            _leadColorSchemas =
                LeadsDefault.Select(
                    defaultInfo =>
                    new LeadInfo(this, defaultInfo, rootKey, RegistryBranchProvider.ComposePath(location, ((int)defaultInfo.LeadType).ToString()))).
                    ToDictionary(x => x.LeadType, x => x);
        }

        internal LeadConfiguration(SettingsBag owner, RootKeys rootKey, string location, IEnumerable<LeadTypeInfo> leadTypeInfos)
            : base(owner, rootKey, location)
        {
            // Inner join on LeadType. Caller entries whose type is not in LeadsDefault, aliases
            // such as LEAD_AVF included, are dropped, and table types the caller omits get no
            // entry. For example, a list holding LEAD_II and LEAD_AVF yields a single entry,
            // LEAD_II.
            var infos = leadTypeInfos.Join(LeadsDefault, leadInfo => leadInfo.LeadType, defaultLeadInfo => defaultLeadInfo.LeadType,
                                           (leadInfo, defaultLeadInfo) => new { LeadInfo = leadInfo, DefaultLeadInfo = defaultLeadInfo });

            if (infos.Any(x => x.DefaultLeadInfo == null))
            {
                throw new ArgumentException();
            }

            // ToDictionary throws ArgumentException if the caller's list repeats a lead type,
            // because the join then yields two items with the same key.
            _leadColorSchemas = infos.Select(
                x =>
                {
                    // The entry still takes the table row as its defaults and branch, so its
                    // storage layout matches the other constructor.
                    var info = new LeadInfo(this, x.DefaultLeadInfo, rootKey,
                                            RegistryBranchProvider.ComposePath(location, ((int)x.DefaultLeadInfo.LeadType).ToString()));

                    if (x.LeadInfo != null)
                    {
                        // Assigning through the properties writes the caller's color and width
                        // over the table defaults.
                        info.Color = x.LeadInfo.Color;
                        info.Width = x.LeadInfo.Width;
                    }

                    return info;
                }).ToDictionary(x => x.LeadType, x => x);
        }

        /// <summary>
        /// Resolves aliases through TryGetValue, so this[Lead_Type.LEAD_AVF] returns the LEAD_I
        /// entry. A type with no entry throws IndexOutOfRangeException rather than returning null.
        /// </summary>
        public LeadInfo this[Lead_Type leadType]
        {
            get
            {
                LeadInfo result;
                if (!TryGetValue(leadType, out result))
                {
                    throw new IndexOutOfRangeException();
                }

                return result;
            }
        }

        /// <summary>
        /// Maps an alias such as LEAD_AVF to the lead type whose entry it shares, here LEAD_I.
        /// Other types are looked up as given. Returns false when the resolved type has no entry,
        /// which can happen with the caller-supplied constructor.
        /// </summary>
        public bool TryGetValue(Lead_Type leadType, out LeadInfo value)
        {
            Lead_Type type;
            if (!LeadTypeAliasMap.TryGetValue(leadType, out type))
            {
                type = leadType;
            }

            return _leadColorSchemas.TryGetValue(type, out value);
        }

        /// <summary>
        /// Enumerates the dictionary directly, so the items are KeyValuePair&lt;Lead_Type,
        /// LeadInfo&gt; rather than LeadInfo, and alias types never appear.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return _leadColorSchemas.GetEnumerator();
        }

        public static LeadConfiguration CreateLeadConfiguration(SettingsBag owner, RootKeys rootKey,
                                                                string colorSchemaBranch)
        {
            return new LeadConfiguration(owner, rootKey, colorSchemaBranch);
        }

        public static LeadConfiguration CreateLeadConfiguration(SettingsBag owner, RootKeys rootKey,
                                                                string colorSchemaBranch, LeadTypeInfo[] leadTypeInfos)
        {
            return new LeadConfiguration(owner, rootKey, colorSchemaBranch, leadTypeInfos);
        }

        /// <summary>
        /// Forwards to each per-lead bag. This class registers no settings of its own through
        /// AddSettingToBag, so the per-lead bags hold all the stored values.
        /// </summary>
        public override void Reload()
        {
            foreach (var info in _leadColorSchemas)
            {
                info.Value.Reload();
            }
        }

        public override void Save()
        {
            foreach (var info in _leadColorSchemas)
            {
                info.Value.Save();
            }
        }
    }
}
