/*
 * Exposes a client's attachment folder, download folder, display style, last-download time and
 * feature flags as typed properties over five registry-backed values in one SettingsBag branch.
 * The constructor registers each setting with the bag so the base class can load and save them
 * together. Each property reads the typed value from its setting and writes by assigning Value,
 * leaving persistence to the bag.
 */
using System;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DTClient.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DTClient
{
    internal class DTxSettings : SettingsBag, IDTClientSettings
    {
        private readonly StringSetting _attachmentDir;
        private readonly StringSetting _downloadDir;
        private readonly DWordSetting _uiStyle;
        private readonly DateTimeSetting _lastDownload;
        private readonly DWordSetting _advFeatures;

        internal DTxSettings(SettingsBag owner, RootKeys rootKey, string location) : base(owner, rootKey, location)
        {
            AddSettingToBag(_attachmentDir = new StringSetting(this, RegKeyValueNames.AttachmentDir, DTClientDefaults.AttachmentDir));
            AddSettingToBag(_downloadDir = new StringSetting(this, RegKeyValueNames.DownloadDir, DTClientDefaults.DownloadDir));
            // The UI style and the feature flags default to a raw 0 and are stored as DWORDs.
            // Their getters cast the stored integer straight to the enum, so a number with no
            // matching member comes back as an unnamed enum value.
            AddSettingToBag(_uiStyle = new DWordSetting(this, RegKeyValueNames.UIStyle, 0));
            AddSettingToBag(_lastDownload = new DateTimeSetting(this, RegKeyValueNames.LastDownload, DTClientDefaults.LastDownload));
            AddSettingToBag(_advFeatures = new DWordSetting(this, RegKeyValueNames.AdvFeatures, 0));
        }

        public string AttachmentDir
        {
            get { return _attachmentDir.StringValue; }
            set { _attachmentDir.Value = value; }
        }

        public string DownloadDir
        {
            get { return _downloadDir.StringValue; }
            set { _downloadDir.Value = value; }
        }

        public DTClientUIStyle Style
        {
            get { return (DTClientUIStyle)_uiStyle.DWordValue; }
            set { _uiStyle.Value = (int)value; }
        }

        public DateTime LastDownload
        {
            get { return _lastDownload.DateTimeValue; }
            set { _lastDownload.Value = value; }
        }

        public CaseListFeatures CaseListFeature
        {
            get { return (CaseListFeatures)_advFeatures.DWordValue; }
            set { _advFeatures.Value = (int)value; }
        }

        public string DefaultDownloadDir
        {
            // Returns the built-in default folder, not the stored DownloadDir value.
            get { return DTClientDefaults.DownloadDir; }
        }

        internal static class DTClientDefaults
        {
            public const DTClientUIStyle DefaultUIStyle = DTClientUIStyle.Standard;
            public const CaseListFeatures CaseListFeature = CaseListFeatures.MinimalFeatures;
            public const string AttachmentDir = "";
            public static readonly string DownloadDir = PathValues.DownloadFolder;
            /// <summary>
            /// When no last-download time is stored, the default is the DateTime for OLE Automation
            /// date 0.0.
            /// </summary>
            public static readonly DateTime LastDownload = DateTime.FromOADate(0.0);
        }
    }
}
