/*
 * Holds case-report settings: eleven on/off flags, a time adjustment number and two time strings,
 * each a setting created and registered with this bag in the constructor. Properties forward reads
 * to the typed value of their setting and writes to its Value. ShortDateFormat is the one
 * exception: it is not stored at all and is read from the calling thread's culture every time.
 */
using System.Threading;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CaseReports.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CaseReports
{
    internal class ReportSettings : SettingsBag, IReportSettings
    {
        /// <summary>
        /// All flags default to true except ShowService, which defaults to false; both time strings
        /// start at "00:00:00" and TimeAdjustment at 1.
        /// </summary>
        private static class ReportSettingsDefaults
        {            
            public const bool ShowPatient = true;
            public const bool ShowService = false;   
            public const bool InitialRhythmEnabled = true;
            public const bool AlarmEnabled = true;
            public const bool CheckPatientEnabled = true;
            public const bool AnalysisEnabled = true;
            public const bool ShockEnabled = true;
            public const bool TwelveLeadEnabled = true;
            public const bool PacingEnabled = true;
            public const bool PrintEnabled = true;
            public const bool AnnotationsEnabled = true;
            public const string CallReceipt = "00:00:00";
            public const string VehicleDispatch = "00:00:00";
            public const int TimeAdjustment = 1;
        }

        /// <summary>
        /// Fields are assigned only in the constructor, each tied to one stored value for the bag's
        /// lifetime.
        /// </summary>
        private readonly BooleanSetting _showPatient;
        private readonly BooleanSetting _showService;
        private readonly BooleanSetting _initialRhythm;
        private readonly BooleanSetting _alarm;
        private readonly BooleanSetting _checkPatient;
        private readonly BooleanSetting _analysis;
        private readonly BooleanSetting _shock;
        private readonly BooleanSetting _twelveLead;
        private readonly BooleanSetting _pacing;
        private readonly BooleanSetting _printing;
        private readonly BooleanSetting _annotations;
        /// <summary>
        /// _timeAdjustment is the only integer setting and the last two are strings; all the others
        /// are booleans.
        /// </summary>
        private readonly DWordSetting _timeAdjustment;
        private readonly StringSetting _callReceipt;
        private readonly StringSetting _vehicleDispatch;
        
        /// <summary>
        /// Registers all fourteen settings; each uses a name from RegKeyValueNames and the matching
        /// default.
        /// </summary>
        internal ReportSettings(SettingsBag owner, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
            AddSettingToBag(_showPatient = new BooleanSetting(this, RegKeyValueNames.ShowPatient, ReportSettingsDefaults.ShowPatient, false));
            AddSettingToBag(_showService = new BooleanSetting(this, RegKeyValueNames.ShowService, ReportSettingsDefaults.ShowService, false));
            AddSettingToBag(_initialRhythm = new BooleanSetting(this, RegKeyValueNames.InitialRhythm, ReportSettingsDefaults.InitialRhythmEnabled, false));
            AddSettingToBag(_alarm = new BooleanSetting(this, RegKeyValueNames.Alarm, ReportSettingsDefaults.AlarmEnabled, false));
            AddSettingToBag(_checkPatient = new BooleanSetting(this, RegKeyValueNames.CheckPatient, ReportSettingsDefaults.CheckPatientEnabled, false));
            AddSettingToBag(_analysis = new BooleanSetting(this, RegKeyValueNames.Analysis, ReportSettingsDefaults.AnalysisEnabled, false));
            AddSettingToBag(_shock = new BooleanSetting(this, RegKeyValueNames.Shock, ReportSettingsDefaults.ShockEnabled, false));
            AddSettingToBag(_twelveLead = new BooleanSetting(this, RegKeyValueNames.TwelveLead, ReportSettingsDefaults.TwelveLeadEnabled, false));
            AddSettingToBag(_pacing = new BooleanSetting(this, RegKeyValueNames.Pacing, ReportSettingsDefaults.PacingEnabled, false));
            // The same value name appears in CaseAutoProcessSettings; which stored value each
            // reads depends on the location its bag is given.
            AddSettingToBag(_printing = new BooleanSetting(this, RegKeyValueNames.Printing, ReportSettingsDefaults.PrintEnabled, false));
            AddSettingToBag(_annotations = new BooleanSetting(this, RegKeyValueNames.Annotations, ReportSettingsDefaults.AnnotationsEnabled, false));
            AddSettingToBag(_timeAdjustment = new DWordSetting(this, RegKeyValueNames.TimeAdjustment, ReportSettingsDefaults.TimeAdjustment, false));
            AddSettingToBag(_callReceipt = new StringSetting(this, RegKeyValueNames.CallReceipt, ReportSettingsDefaults.CallReceipt, false));
            AddSettingToBag(_vehicleDispatch = new StringSetting(this, RegKeyValueNames.VehicleDispatch, ReportSettingsDefaults.VehicleDispatch, false));
        }

        /// <summary>
        /// Reads true until another value is stored, since that is the default.
        /// </summary>
        public bool ShowPatient
        {
            get { return _showPatient.BooleanValue; }
            set { _showPatient.Value = value; }
        }

        /// <summary>
        /// The only flag whose default is false.
        /// </summary>
        public bool ShowService
        {
            get { return _showService.BooleanValue; }
            set { _showService.Value = value; }
        }
            
        /// <summary>
        /// InitialRhythmEnabled through AnnotationsEnabled follow the same pattern, each backed by
        /// its own boolean setting and defaulting to true.
        /// </summary>
        public bool InitialRhythmEnabled
        {
            get { return _initialRhythm.BooleanValue; }
            set { _initialRhythm.Value = value; }
        }

        public bool AlarmEnabled
        {
            get { return _alarm.BooleanValue; }
            set { _alarm.Value = value; }
        }

        public bool CheckPatientEnabled
        {
            get { return _checkPatient.BooleanValue; }
            set { _checkPatient.Value = value; }
        }

        public bool AnalysisEnabled
        {
            get { return _analysis.BooleanValue; }
            set { _analysis.Value = value; }
        }

        public bool ShockEnabled
        {
            get { return _shock.BooleanValue; }
            set { _shock.Value = value; }
        }

        public bool TwelveLeadEnabled
        {
            get { return _twelveLead.BooleanValue; }
            set { _twelveLead.Value = value; }
        }

        public bool PacingEnabled
        {
            get { return _pacing.BooleanValue; }
            set { _pacing.Value = value; }
        }

        public bool PrintEnabled
        {
            get { return _printing.BooleanValue; }
            set { _printing.Value = value; }
        }

        public bool AnnotationsEnabled
        {
            get { return _annotations.BooleanValue; }
            set { _annotations.Value = value; }
        }

        /// <summary>
        /// Stored as a plain int with default 1; the setter passes any value through unchanged.
        /// </summary>
        public int TimeAdjustment
        {
            get { return _timeAdjustment.DWordValue; }
            set { _timeAdjustment.Value = value; }
        }

        /// <summary>
        /// The setter accepts any string; nothing here checks that it matches the "00:00:00" shape
        /// of the default.
        /// </summary>
        public string CallReceipt
        {
            get { return _callReceipt.StringValue; }
            set { _callReceipt.Value = value; }
        }

        /// <summary>
        /// Same as CallReceipt: a free string with default "00:00:00".
        /// </summary>
        public string VehicleDispatch
        {
            get { return _vehicleDispatch.StringValue; }
            set { _vehicleDispatch.Value = value; }
        }

        /// <summary>
        /// Read-only and never saved. Example: under an en-US culture this returns "M/d/yyyy",
        /// while another thread with a different culture sees its own pattern.
        /// </summary>
        public string ShortDateFormat
        {
            // Thread.CurrentThread is read on each call, so a change to the thread's culture shows
            // up on the next read.
            get { return Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern; }
        }
    }
}
