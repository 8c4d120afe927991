/*
 * Holds the importer's folders, flags, account password and two identification templates as
 * settings registered with this bag, and turns a template into an incident id or a patient id. An
 * id goes from the template property to CreateId, which finds macros with one regular expression
 * and asks a caller delegate for each macro's value. When a default settings object is supplied
 * and UseDefaultTemplatesAndTimeAdjustment is on, the templates and PreferAdjustedTime are read
 * from that object, but setters still write this bag's own values. ValidateIdentificationTemplate
 * uses the same expression to report the first macro it does not recognize.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ImportingSettings.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Resources;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ImportingSettings
{
    /// <summary>
    /// Settings of the case importer: its folders, the importer account and the templates the
    /// incident and patient ids are made from. A template is text with macros such as
    /// &lt;Model&gt; and &lt;PowerOnTime&gt;, each replaced by the matching device or case value.
    /// </summary>
    internal class ImportingSettings : SettingsBag, IImportingSettings
    {
        #region Defaults

        /// <summary>
        /// Fallbacks for absent values; the five folder defaults are all subfolders of
        /// PathValues.ResuscitationSuiteFolderVersionMajorMinor.
        /// </summary>
        private static class ImportingSettingsDefaults
        {
            public static readonly string ImportDir = Path.Combine(PathValues.ResuscitationSuiteFolderVersionMajorMinor, "Import");
            public static readonly string FailedImportDir = Path.Combine(PathValues.ResuscitationSuiteFolderVersionMajorMinor, "FailedImport");
            public static readonly string ImportedDataDir = Path.Combine(PathValues.ResuscitationSuiteFolderVersionMajorMinor, "ImportedData");
            public static readonly string SDKIntegrationDir = Path.Combine(PathValues.ResuscitationSuiteFolderVersionMajorMinor, "SDKIntegration");
            public static readonly string DatabaseImportDir = Path.Combine(PathValues.ResuscitationSuiteFolderVersionMajorMinor, "DatabaseImport");
            public const bool KeepImportedData = false;
            public const bool EnableSDKIntegration = false;
            public const int NetworkDriveWaitTimeout = 30;
            /// <summary>
            /// -1 leaves the LP15 revision unknown, so the impedance correction checks no revision.
            /// </summary>
            public const int ImpedanceCorrection = -1;
            public const bool PreferAdjustedTime = false;
            public const bool ShowSDKIntegrationSettings = false;
            public const bool UseDefaultTemplatesAndTimeAdjustment = true;
            /// <summary>
            /// Built once, no later than the first use of these defaults, by putting the power-on
            /// macro into a localized format. The result is still a template, which CreateId
            /// expands later.
            /// </summary>
            public static readonly string IncidentIdTemplate = string.Format(CultureInfo.CurrentCulture, LocalizableStrings.DevicePowerOnFormat, PowerOnTimeMacro);
            /// <summary>
            /// By default the patient id is the DPR id macro alone, so it expands to whatever
            /// getDprId returns.
            /// </summary>
            public const string PatientIdTemplate = DprIdMacro;
        }

        #endregion

        #region Macros

        private const string DeviceIdMacro = "<DeviceID>";
        private const string ModelMacro = "<Model>";
        private const string DprIdMacro = "<DPRID>";
        private const string PowerOnTimeMacro = "<PowerOnTime>";
        private const string SerialNumberMacro = "<SerialNumber>";
        private const string SiteMacro = "<Site>";
        private const string IncidentIdMacro = "<IncidentID>";
        private const string PatientIdMacro = "<PatientID>";

        /// <summary>
        /// These are the known macros that ValidateIdentificationTemplate checks against. CreateId
        /// recognizes the same eight through its own dictionary, so a new macro has to be added in
        /// both places.
        /// </summary>
        private static readonly string[] Macros = { DeviceIdMacro, ModelMacro, DprIdMacro, PowerOnTimeMacro, SerialNumberMacro, SiteMacro, IncidentIdMacro, PatientIdMacro };

        /// <summary>
        /// A macro, or a '&lt;' that opens a macro never closed.
        /// </summary>
        private static readonly Regex MacroPattern = new Regex("<[^<>]*>|<[^<>]*$");

        #endregion

        #region Fields

        private readonly StringSetting _importDir;
        private readonly StringSetting _failedImportDir;
        private readonly StringSetting _importedDataDir;
        private readonly BooleanSetting _keepImportedData;
        private readonly BooleanSetting _enableSDKIntegration;
        private readonly StringSetting _sdkIntegrationDir;
        private readonly StringSetting _databaseImportDir;
        private readonly DWordSetting _networkDriveWaitTimeout;
        private readonly StringSetting _importerUserPassword;
        private readonly DWordSetting _impedanceCorrection;
        private readonly BooleanSetting _preferAdjustedTime;
        private readonly BooleanSetting _showSDKIntegrationSettings;
        private readonly BooleanSetting _useDefaultTemplatesAndTimeAdjustment;
        private readonly StringSetting _patientIdTemplate;
        private readonly StringSetting _incidentIdTemplate;

        /// <summary>
        /// The CodeStat importing settings, given only to the Sdk branch. While
        /// UseDefaultTemplatesAndTimeAdjustment is on, the templates and PreferAdjustedTime are
        /// taken from them.
        /// </summary>
        private readonly IImportingSettings _defaultSettings;

        #endregion

        internal ImportingSettings(SettingsBag owner, RootKeys rootKey, string location, IImportingSettings defaultSettings)
            : base(owner, rootKey, location)
        {
            // Stored before the settings are created; only the two template getters and the
            // PreferAdjustedTime getter consult it.
            _defaultSettings = defaultSettings;

            // Each field is assigned inside its AddSettingToBag call, so the properties use the
            // same objects that the bag manages.
            AddSettingToBag(_importDir = new StringSetting(this, RegKeyValueNames.ImportDirKey, ImportingSettingsDefaults.ImportDir));
            AddSettingToBag(_failedImportDir = new StringSetting(this, RegKeyValueNames.FailedImportDirKey, ImportingSettingsDefaults.FailedImportDir));
            AddSettingToBag(_importedDataDir = new StringSetting(this, RegKeyValueNames.ImportedDataDir, ImportingSettingsDefaults.ImportedDataDir));
            AddSettingToBag(_keepImportedData = new BooleanSetting(this, RegKeyValueNames.KeepImportedData, ImportingSettingsDefaults.KeepImportedData));
            AddSettingToBag(_enableSDKIntegration = new BooleanSetting(this, RegKeyValueNames.EnableSDKIntegration, ImportingSettingsDefaults.EnableSDKIntegration));
            AddSettingToBag(_sdkIntegrationDir = new StringSetting(this, RegKeyValueNames.SDKIntegrationDir, ImportingSettingsDefaults.SDKIntegrationDir));
            AddSettingToBag(_databaseImportDir = new StringSetting(this, RegKeyValueNames.DatabaseImportDir, ImportingSettingsDefaults.DatabaseImportDir));
            AddSettingToBag(_networkDriveWaitTimeout = new DWordSetting(this, RegKeyValueNames.NetworkDriveWaitTimeout, ImportingSettingsDefaults.NetworkDriveWaitTimeout));
            // The last argument marks the password as encrypted; with no stored value it reads as
            // empty.
            AddSettingToBag(_importerUserPassword = new StringSetting(this, RegKeyValueNames.Password, string.Empty, true));
            // Kept under the DisableImpedanceRepairing value name.
            AddSettingToBag(_impedanceCorrection = new DWordSetting(this, RegKeyValueNames.DisableImpedanceRepairing, ImportingSettingsDefaults.ImpedanceCorrection));
            AddSettingToBag(_preferAdjustedTime = new BooleanSetting(this, RegKeyValueNames.PreferAdjustedTime, ImportingSettingsDefaults.PreferAdjustedTime));
            AddSettingToBag(_showSDKIntegrationSettings = new BooleanSetting(this, RegKeyValueNames.ShowSDKIntegrationSettings, ImportingSettingsDefaults.ShowSDKIntegrationSettings));
            // The flag defaults to on, but it only redirects reads when a default settings object
            // was supplied.
            AddSettingToBag(_useDefaultTemplatesAndTimeAdjustment = new BooleanSetting(this, RegKeyValueNames.UseDefaults, ImportingSettingsDefaults.UseDefaultTemplatesAndTimeAdjustment));
            AddSettingToBag(_patientIdTemplate = new StringSetting(this, RegKeyValueNames.PatientId, ImportingSettingsDefaults.PatientIdTemplate));
            AddSettingToBag(_incidentIdTemplate = new StringSetting(this, RegKeyValueNames.IncidentId, ImportingSettingsDefaults.IncidentIdTemplate));
        }

        private bool UsesDefaultSettings
        {
            // Both conditions are needed: without a default object the flag is ignored and this
            // bag's own values are used.
            get { return _defaultSettings != null && UseDefaultTemplatesAndTimeAdjustment; }
        }

        #region Identification templates

        public string ValidateIdentificationTemplate(string identificationTemplate)
        {
            // A null template is treated as empty and is valid. Matching is exact and
            // case-sensitive, so "<model>" is reported, while a lone '>' never matches and stays
            // plain text. In "<Model>-<Foo" the first match is known, and the unclosed "<Foo" at
            // index 8 is reported.
            var unknownMacro = MacroPattern.Matches(identificationTemplate ?? string.Empty).Cast<Match>()
                .FirstOrDefault(match => !Macros.Contains(match.Value));

            // Null means the template is valid; otherwise a localized message receives the
            // offending text and its zero-based position.
            return unknownMacro == null
                ? null
                : string.Format(CultureInfo.CurrentCulture, LocalizableStrings.InvalidIdentificationTemplate, unknownMacro.Value, unknownMacro.Index);
        }

        public string CreateIncidentId(Func<string> getDeviceModel, Func<string> getDeviceSerialNumber, Func<string> getDeviceId, Func<string> getDeviceSite,
            Func<string> getDprId, Func<DateTime?> getPowerOnTime, Func<string> getPatientId, Func<string> getIncidentId)
        {
            // Reads IncidentIdTemplate through its property, so the default object's template is
            // used while UsesDefaultSettings holds.
            return CreateId(IncidentIdTemplate, getDeviceModel, getDeviceSerialNumber, getDeviceId, getDeviceSite, getDprId, getPowerOnTime, getPatientId, getIncidentId);
        }

        public string CreatePatientId(Func<string> getDeviceModel, Func<string> getDeviceSerialNumber, Func<string> getDeviceId, Func<string> getDeviceSite,
            Func<string> getDprId, Func<DateTime?> getPowerOnTime, Func<string> getPatientId, Func<string> getIncidentId)
        {
            return CreateId(PatientIdTemplate, getDeviceModel, getDeviceSerialNumber, getDeviceId, getDeviceSite, getDprId, getPowerOnTime, getPatientId, getIncidentId);
        }

        /// <summary>
        /// Each delegate is called only when its macro is in the template. Text outside macros is
        /// kept as it is.
        /// </summary>
        private static string CreateId(string template, Func<string> getDeviceModel, Func<string> getDeviceSerialNumber, Func<string> getDeviceId, Func<string> getDeviceSite,
            Func<string> getDprId, Func<DateTime?> getPowerOnTime, Func<string> getPatientId, Func<string> getIncidentId)
        {
            // Maps each macro to a lazy value source. A delegate whose macro is absent is never
            // called, so it may be null. The power-on time uses the current culture's general date
            // format, or empty when there is no value.
            var values = new Dictionary<string, Func<string>>
            {
                { DeviceIdMacro, getDeviceId },
                { ModelMacro, getDeviceModel },
                { DprIdMacro, getDprId },
                { PowerOnTimeMacro, () => { var powerOn = getPowerOnTime(); return powerOn.HasValue ? powerOn.Value.ToString(CultureInfo.CurrentCulture) : string.Empty; } },
                { SerialNumberMacro, getDeviceSerialNumber },
                { SiteMacro, getDeviceSite },
                { IncidentIdMacro, getIncidentId },
                { PatientIdMacro, getPatientId }
            };

            // Each match is replaced on its own, so a macro used twice calls its delegate twice.
            // Example: "<Model>-<SerialNumber>" with "M1" and "123" gives "M1-123".
            return MacroPattern.Replace(template ?? string.Empty, match =>
            {
                Func<string> getValue;
                // A known macro becomes its value, with null turned into empty; an unknown or
                // unclosed macro such as "<Foo" is kept in the id as it is.
                return values.TryGetValue(match.Value, out getValue) ? getValue() ?? string.Empty : match.Value;
            });
        }

        public string PatientIdTemplate
        {
            get { return UsesDefaultSettings ? _defaultSettings.PatientIdTemplate : _patientIdTemplate.StringValue; }
            // Setters always write this bag's own value, so a template set while the defaults are
            // in use is stored but not seen until UseDefaultTemplatesAndTimeAdjustment is turned
            // off.
            set { _patientIdTemplate.Value = value; }
        }

        public string IncidentIdTemplate
        {
            get { return UsesDefaultSettings ? _defaultSettings.IncidentIdTemplate : _incidentIdTemplate.StringValue; }
            set { _incidentIdTemplate.Value = value; }
        }

        public bool PreferAdjustedTime
        {
            // Same redirection as the templates: reads follow the default object while the flag is
            // on.
            get { return UsesDefaultSettings ? _defaultSettings.PreferAdjustedTime : _preferAdjustedTime.BooleanValue; }
            set { _preferAdjustedTime.Value = value; }
        }

        public bool UseDefaultTemplatesAndTimeAdjustment
        {
            // This reads this bag's own flag and is never redirected to the default object.
            get { return _useDefaultTemplatesAndTimeAdjustment.BooleanValue; }
            set { _useDefaultTemplatesAndTimeAdjustment.Value = value; }
        }

        #endregion

        #region Folders and importer

        public string ImportDir
        {
            get { return _importDir.StringValue; }
            set { _importDir.Value = value; }
        }

        public string FailedImportDir
        {
            get { return _failedImportDir.StringValue; }
            set { _failedImportDir.Value = value; }
        }

        public string ImportedDataDir
        {
            get { return _importedDataDir.StringValue; }
            set { _importedDataDir.Value = value; }
        }

        public bool KeepImportedData
        {
            get { return _keepImportedData.BooleanValue; }
            set { _keepImportedData.Value = value; }
        }

        public bool EnableSDKIntegration
        {
            get { return _enableSDKIntegration.BooleanValue; }
            set { _enableSDKIntegration.Value = value; }
        }

        public string SDKIntegrationFolder
        {
            get { return _sdkIntegrationDir.StringValue; }
            set { _sdkIntegrationDir.Value = value; }
        }

        public string DatabaseImportFolder
        {
            get { return _databaseImportDir.StringValue; }
            set { _databaseImportDir.Value = value; }
        }

        public int NetworkDriveWaitTimeout
        {
            get { return _networkDriveWaitTimeout.DWordValue; }
            set { _networkDriveWaitTimeout.Value = value; }
        }

        public string ImporterUserPassword
        {
            get { return _importerUserPassword.StringValue; }
            set { _importerUserPassword.Value = value; }
        }

        public int ImpedanceCorrection
        {
            get { return _impedanceCorrection.DWordValue; }
            set { _impedanceCorrection.Value = value; }
        }

        public bool ShowSDKIntegrationSettings
        {
            get { return _showSDKIntegrationSettings.BooleanValue; }
            set { _showSDKIntegrationSettings.Value = value; }
        }

        #endregion
    }
}
