/*
 * Holds automatic case-processing switches (delete on export, exporting, attachments, data entry,
 * printing) as integer settings, plus string-to-int maps of sites and reports. The five switches
 * are created and registered in the constructor; the four maps are created only when first
 * requested, then registered with the bag and cached. Each map kind has a normal copy under its
 * own sub-key and a temporary copy under a "Temp" sub-key beneath it.
 */
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.Common;
using ObroRo.LifeNetSettings.ConfigurationBag.Common.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CaseAutoProcess.Abstract;
using ObroRo.LifeNetSettings.Storage;
using ObroRo.LifeNetSettings.Const;
 
namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CaseAutoProcess
{
    internal class CaseAutoProcessSettings : SettingsBag, ICaseAutoProcessSettings
    {
        /// <summary>
        /// DataEntry defaults to 1 and the other four switches to 0.
        /// </summary>
        private static class CaseAutoProcessSettingsDefaults
        {           
            public const int AutoDeleteOnExport = 0;
            public const int Exporting = 0;           
            public const int Attachments = 0;           
            public const int DataEntry = 1;           
            public const int Printing = 0;           
        }

        private readonly DWordSetting _autoDeleteOnExport;
        private readonly DWordSetting _autoExporting;
        private readonly DWordSetting _autoProcessAttachments;
        private readonly DWordSetting _autoProcessDataEntry;
        private readonly DWordSetting _autoPrinting;

        /// <summary>
        /// Map fields stay null until GetSites or GetReports first asks for them, so they are not
        /// readonly.
        /// </summary>
        private StringToIntMap _exportDestinations;
        private StringToIntMap _tempExportDestinations;
        private StringToIntMap _reports;
        private StringToIntMap _tempReports;

        internal CaseAutoProcessSettings(SettingsBag owner, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
            // Four value names are literal strings here, while Printing comes from
            // RegKeyValueNames.
            AddSettingToBag(_autoDeleteOnExport = new DWordSetting(this, "DeleteOnExport", CaseAutoProcessSettingsDefaults.AutoDeleteOnExport, false));
            AddSettingToBag(_autoExporting = new DWordSetting(this, "Exporting", CaseAutoProcessSettingsDefaults.Exporting, false));
            AddSettingToBag(_autoProcessAttachments = new DWordSetting(this, "Attachments", CaseAutoProcessSettingsDefaults.Attachments, false));
            AddSettingToBag(_autoProcessDataEntry = new DWordSetting(this, "DataEntry", CaseAutoProcessSettingsDefaults.DataEntry, false));
            AddSettingToBag(_autoPrinting = new DWordSetting(this, RegKeyValueNames.Printing, CaseAutoProcessSettingsDefaults.Printing, false));
        }

        /// <summary>
        /// Switches are plain ints; the setters pass any value through without limiting it to 0 or
        /// 1.
        /// </summary>
        public int AutoDeleteOnExport
        {
            get { return _autoDeleteOnExport.DWordValue; }
            set { _autoDeleteOnExport.Value = value; }
        }

        public int Exporting
        {
            get { return _autoExporting.DWordValue; }
            set { _autoExporting.Value = value; }
        }

        public int Attachments
        {
            get { return _autoProcessAttachments.DWordValue; }
            set { _autoProcessAttachments.Value = value; }
        }

        public int DataEntry
        {
            get { return _autoProcessDataEntry.DWordValue; }
            set { _autoProcessDataEntry.Value = value; }
        }

        public int Printing
        {
            get { return _autoPrinting.DWordValue; }
            set { _autoPrinting.Value = value; }
        }

        public IStringToIntMap GetSites(bool useTempStorage)
        {
            // The path is composed on every call, even when a cached map is returned. Example:
            // with useTempStorage true, the map lives at the Sites sub-key of this bag's branch,
            // then "Temp" under that.
            string mapRegKey = RegistryBranchProvider.ComposePath(RegistryBranch, RegKeys.Sites);

            if (useTempStorage)
            {
                // The first temporary request creates and registers the map; later calls return
                // the same instance.
                if (_tempExportDestinations == null)
                {
                    AddSettingToBag(_tempExportDestinations = new StringToIntMap(this, RootKey, RegistryBranchProvider.ComposePath(mapRegKey, "Temp")));
                }
                return _tempExportDestinations;
            }

            if (_exportDestinations == null)
            {
                AddSettingToBag(_exportDestinations = new StringToIntMap(this, RootKey, mapRegKey));
            }
            return _exportDestinations;
        }

        public IStringToIntMap GetReports(bool useTempStorage)
        {
            // Same pattern as GetSites, under the Reports sub-key, with its own pair of cached
            // maps.
            string mapRegKey = RegistryBranchProvider.ComposePath(RegistryBranch, RegKeys.Reports);

            if (useTempStorage)
            {
                if (_tempReports == null)
                {
                    AddSettingToBag(_tempReports = new StringToIntMap(this, RootKey, RegistryBranchProvider.ComposePath(mapRegKey, "Temp")));
                }
                return _tempReports;
            }

            // Normal and temporary maps are independent objects; creating one never creates the
            // other.
            if (_reports == null)
            {
                AddSettingToBag(_reports = new StringToIntMap(this, RootKey, mapRegKey));
            }
            return _reports;
        }
    }
}
