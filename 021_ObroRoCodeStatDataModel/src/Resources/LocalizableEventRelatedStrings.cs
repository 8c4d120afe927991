/*
 * Exposes each localized event-related text as a static string property backed by one embedded
 * resource set. Every property asks the shared ResourceManager for the entry whose key matches the
 * property name and passes resourceCulture. While that field is null, the lookup follows the
 * current thread's CurrentUICulture. Setting Culture switches every later lookup at once. The
 * strings themselves are not cached, so each read performs a fresh lookup, and an entry missing
 * from every culture comes back as null rather than raising an error.
 */
namespace ObroRo.CodeStatDataModel.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class LocalizableEventRelatedStrings {
        
        /// <summary>
        /// Created lazily by the ResourceManager getter and then kept for the process lifetime.
        /// Every property read shares it.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null by default, which makes GetString fall back to the thread's CurrentUICulture. The
        /// field is static, so one assignment affects all threads.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// The constructor is internal and empty. All members are static, so an instance carries no
        /// state.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizableEventRelatedStrings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // No lock guards this check, so two threads arriving first may each build a
                // manager. The later assignment wins, and both managers use the same base name and
                // assembly, so their lookups agree.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the namespace-qualified name of the embedded
                    // resources in this assembly. If it changes, or the resources are renamed,
                    // every property getter fails with MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObroRo.CodeStatDataModel.Resources.LocalizableEventRelatedStrings", typeof(LocalizableEventRelatedStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                // Takes effect on the next property read, because no text is held between reads.
                resourceCulture = value;
            }
        }
        
        internal static string BooleanValueFalse {
            get {
                // Key literals are independent of property names. Renaming the property keeps the
                // lookup working, while editing the literal without renaming the resource entry
                // makes the getter return null.
                return ResourceManager.GetString("BooleanValueFalse", resourceCulture);
            }
        }
        
        internal static string BooleanValueTrue {
            get {
                return ResourceManager.GetString("BooleanValueTrue", resourceCulture);
            }
        }
        
        internal static string ButtonAdultPeds {
            get {
                return ResourceManager.GetString("ButtonAdultPeds", resourceCulture);
            }
        }
        
        internal static string ButtonLanguage {
            get {
                return ResourceManager.GetString("ButtonLanguage", resourceCulture);
            }
        }
        
        internal static string ButtonLid {
            get {
                return ResourceManager.GetString("ButtonLid", resourceCulture);
            }
        }
        
        internal static string ButtonOnOff {
            get {
                return ResourceManager.GetString("ButtonOnOff", resourceCulture);
            }
        }
        
        internal static string ButtonShock {
            get {
                return ResourceManager.GetString("ButtonShock", resourceCulture);
            }
        }
        
        /// <summary>
        /// CPRMetronomeAge.Adult maps here in its ToLocalizedString. Youth maps to
        /// CPRMetronomeEventValueYouth below.
        /// </summary>
        internal static string CPRMetronomeEventValueAdult {
            get {
                return ResourceManager.GetString("CPRMetronomeEventValueAdult", resourceCulture);
            }
        }
        
        /// <summary>
        /// Airway and NoAirway back the CPRMetronomeAirway extension. That extension's Unknown case
        /// skips the resources entirely and returns an empty string.
        /// </summary>
        internal static string CPRMetronomeEventValueAirway {
            get {
                return ResourceManager.GetString("CPRMetronomeEventValueAirway", resourceCulture);
            }
        }
        
        internal static string CPRMetronomeEventValueNoAirway {
            get {
                return ResourceManager.GetString("CPRMetronomeEventValueNoAirway", resourceCulture);
            }
        }
        
        internal static string CPRMetronomeEventValueYouth {
            get {
                return ResourceManager.GetString("CPRMetronomeEventValueYouth", resourceCulture);
            }
        }
        
        /// <summary>
        /// If the resource set for the requested culture lacks this key, GetString falls back
        /// through the parent cultures to the neutral resources before returning null.
        /// </summary>
        internal static string EventCategoryLabelAssessment {
            get {
                return ResourceManager.GetString("EventCategoryLabelAssessment", resourceCulture);
            }
        }
        
        internal static string EventCategoryLabelCPRAnnotation {
            get {
                return ResourceManager.GetString("EventCategoryLabelCPRAnnotation", resourceCulture);
            }
        }
        
        internal static string EventCategoryLabelDeviceEvent {
            get {
                return ResourceManager.GetString("EventCategoryLabelDeviceEvent", resourceCulture);
            }
        }
        
        internal static string EventCategoryLabelMedication {
            get {
                return ResourceManager.GetString("EventCategoryLabelMedication", resourceCulture);
            }
        }
        
        internal static string EventCategoryLabelOutcome {
            get {
                return ResourceManager.GetString("EventCategoryLabelOutcome", resourceCulture);
            }
        }
        
        internal static string EventCategoryLabelProcedure {
            get {
                return ResourceManager.GetString("EventCategoryLabelProcedure", resourceCulture);
            }
        }
        
        internal static string EventCategoryLabelSymptom {
            get {
                return ResourceManager.GetString("EventCategoryLabelSymptom", resourceCulture);
            }
        }
        
        internal static string EventCategoryLabelTransport {
            get {
                return ResourceManager.GetString("EventCategoryLabelTransport", resourceCulture);
            }
        }
        
        internal static string EventCategoryLabelUserAnnotation {
            get {
                return ResourceManager.GetString("EventCategoryLabelUserAnnotation", resourceCulture);
            }
        }
        
        /// <summary>
        /// The returned string is the resource text exactly as stored. Nothing is trimmed or
        /// formatted here, so any spacing in the entry reaches the display.
        /// </summary>
        internal static string EventCPRMeaningCPRPeriodStart {
            get {
                return ResourceManager.GetString("EventCPRMeaningCPRPeriodStart", resourceCulture);
            }
        }
        
        internal static string EventCPRMeaningCPRPeriodStop {
            get {
                return ResourceManager.GetString("EventCPRMeaningCPRPeriodStop", resourceCulture);
            }
        }
        
        internal static string EventCPRMeaningEndROSC {
            get {
                return ResourceManager.GetString("EventCPRMeaningEndROSC", resourceCulture);
            }
        }
        
        internal static string EventCPRMeaningROSC {
            get {
                return ResourceManager.GetString("EventCPRMeaningROSC", resourceCulture);
            }
        }
        
        internal static string EventCPRMeaningStart {
            get {
                return ResourceManager.GetString("EventCPRMeaningStart", resourceCulture);
            }
        }
        
        internal static string EventCPRMeaningStop {
            get {
                return ResourceManager.GetString("EventCPRMeaningStop", resourceCulture);
            }
        }
        
        internal static string EventCPRMeaningUSIR {
            get {
                return ResourceManager.GetString("EventCPRMeaningUSIR", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each access repeats the ResourceManager lookup, so code reading the same label for many
        /// events pays that cost every time unless it keeps the result.
        /// </summary>
        internal static string EventValueLabelCPRAnnotation {
            get {
                return ResourceManager.GetString("EventValueLabelCPRAnnotation", resourceCulture);
            }
        }
        
        internal static string EventValueLabelDosage {
            get {
                return ResourceManager.GetString("EventValueLabelDosage", resourceCulture);
            }
        }
        
        internal static string EventValueLabelEnergyValue {
            get {
                return ResourceManager.GetString("EventValueLabelEnergyValue", resourceCulture);
            }
        }
        
        internal static string EventValueLabelNumberOfAttempts {
            get {
                return ResourceManager.GetString("EventValueLabelNumberOfAttempts", resourceCulture);
            }
        }
        
        internal static string EventValueLabelRoute {
            get {
                return ResourceManager.GetString("EventValueLabelRoute", resourceCulture);
            }
        }
        
        internal static string EventValueLabelUserAnnotation {
            get {
                return ResourceManager.GetString("EventValueLabelUserAnnotation", resourceCulture);
            }
        }
        
        /// <summary>
        /// Shared fallback for the IPLead, TemperatureLead and both CPR metronome extensions when a
        /// value matches none of their cases. A null here would pass straight through to their
        /// callers.
        /// </summary>
        internal static string EventValueUnexpected {
            get {
                return ResourceManager.GetString("EventValueUnexpected", resourceCulture);
            }
        }
        
        /// <summary>
        /// Format strings like this one are returned raw, and their placeholders are filled by
        /// whoever calls string.Format on them. Resource text that refers to more placeholders than
        /// the arguments supplied makes string.Format throw FormatException.
        /// </summary>
        internal static string FullSingleLineStopCPREventLabelFormatString {
            get {
                return ResourceManager.GetString("FullSingleLineStopCPREventLabelFormatString", resourceCulture);
            }
        }
        
        internal static string FullSingleLineStopEventLabelWithExtensionFormatString {
            get {
                return ResourceManager.GetString("FullSingleLineStopEventLabelWithExtensionFormatString", resourceCulture);
            }
        }
        
        internal static string FullSingleLineUserEventLabelFormatString {
            get {
                return ResourceManager.GetString("FullSingleLineUserEventLabelFormatString", resourceCulture);
            }
        }
        
        internal static string InvalidVitalValueLabel {
            get {
                return ResourceManager.GetString("InvalidVitalValueLabel", resourceCulture);
            }
        }
        
        /// <summary>
        /// The IP lead properties are listed alphabetically, unlike the switch in IPLeadExtensions.
        /// The order has no effect on lookup.
        /// </summary>
        internal static string IPLeadArt {
            get {
                return ResourceManager.GetString("IPLeadArt", resourceCulture);
            }
        }
        
        internal static string IPLeadCVP {
            get {
                return ResourceManager.GetString("IPLeadCVP", resourceCulture);
            }
        }
        
        internal static string IPLeadICP {
            get {
                return ResourceManager.GetString("IPLeadICP", resourceCulture);
            }
        }
        
        /// <summary>
        /// IPLead.IP1 resolves here, and IP2 resolves to the next entry.
        /// </summary>
        internal static string IPLeadIP1 {
            get {
                return ResourceManager.GetString("IPLeadIP1", resourceCulture);
            }
        }
        
        internal static string IPLeadIP2 {
            get {
                return ResourceManager.GetString("IPLeadIP2", resourceCulture);
            }
        }
        
        internal static string IPLeadLAP {
            get {
                return ResourceManager.GetString("IPLeadLAP", resourceCulture);
            }
        }
        
        internal static string IPLeadPA {
            get {
                return ResourceManager.GetString("IPLeadPA", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returned unformatted like the other format strings. A translation must keep the same
        /// placeholder indexes as the neutral text, or callers formatting it will misplace or lose
        /// values.
        /// </summary>
        internal static string LabelExtensionMedicationFormatString {
            get {
                return ResourceManager.GetString("LabelExtensionMedicationFormatString", resourceCulture);
            }
        }
        
        internal static string LabelExtensionProcedureFormatString {
            get {
                return ResourceManager.GetString("LabelExtensionProcedureFormatString", resourceCulture);
            }
        }
        
        /// <summary>
        /// ShockAbnormalEnergy, ShockDisarmed and ShockOpenAirDischarge cover three of the four
        /// named ShockEnergy cases. Only unnamed values reach the joules format.
        /// </summary>
        internal static string ShockAbnormalEnergy {
            get {
                return ResourceManager.GetString("ShockAbnormalEnergy", resourceCulture);
            }
        }
        
        internal static string ShockDisarmed {
            get {
                return ResourceManager.GetString("ShockDisarmed", resourceCulture);
            }
        }
        
        /// <summary>
        /// ShockEnergyExtensions uses this with the enum's integer value as its only argument, so
        /// the text may refer only to placeholder {0}. If the placeholder is left out, the number
        /// is silently dropped.
        /// </summary>
        internal static string ShockEnergyInJoulesFormatString {
            get {
                return ResourceManager.GetString("ShockEnergyInJoulesFormatString", resourceCulture);
            }
        }
        
        /// <summary>
        /// ShockEnergy.EnergyNotDelivered maps to this key. The word order differs between the enum
        /// member and the key.
        /// </summary>
        internal static string ShockNoEnergyDelivered {
            get {
                return ResourceManager.GetString("ShockNoEnergyDelivered", resourceCulture);
            }
        }
        
        internal static string ShockOpenAirDischarge {
            get {
                return ResourceManager.GetString("ShockOpenAirDischarge", resourceCulture);
            }
        }
        
        /// <summary>
        /// The six TemperatureLead keys follow the pattern of the TemperatureLead prefix plus the
        /// member name, and each is used by one switch case in TemperatureLeadExtensions.
        /// </summary>
        internal static string TemperatureLeadBladder {
            get {
                return ResourceManager.GetString("TemperatureLeadBladder", resourceCulture);
            }
        }
        
        internal static string TemperatureLeadEsoph {
            get {
                return ResourceManager.GetString("TemperatureLeadEsoph", resourceCulture);
            }
        }
        
        internal static string TemperatureLeadNaso {
            get {
                return ResourceManager.GetString("TemperatureLeadNaso", resourceCulture);
            }
        }
        
        internal static string TemperatureLeadRectal {
            get {
                return ResourceManager.GetString("TemperatureLeadRectal", resourceCulture);
            }
        }
        
        internal static string TemperatureLeadSkin {
            get {
                return ResourceManager.GetString("TemperatureLeadSkin", resourceCulture);
            }
        }
        
        /// <summary>
        /// TemperatureLead.Temp maps here. It is the first case in that extension's switch,
        /// although it comes last among these properties.
        /// </summary>
        internal static string TemperatureLeadTemp {
            get {
                return ResourceManager.GetString("TemperatureLeadTemp", resourceCulture);
            }
        }
        
        /// <summary>
        /// A read that happens while another thread assigns Culture uses whichever resourceCulture
        /// value it observes, because the field is read without synchronization.
        /// </summary>
        internal static string TrueCPRHighLevelStateAlertState {
            get {
                return ResourceManager.GetString("TrueCPRHighLevelStateAlertState", resourceCulture);
            }
        }
        
        internal static string TrueCPRHighLevelStateDSPRecovery {
            get {
                return ResourceManager.GetString("TrueCPRHighLevelStateDSPRecovery", resourceCulture);
            }
        }
        
        internal static string TrueCPRHighLevelStateFeedback {
            get {
                return ResourceManager.GetString("TrueCPRHighLevelStateFeedback", resourceCulture);
            }
        }
        
        internal static string TrueCPRHighLevelStateInitialization {
            get {
                return ResourceManager.GetString("TrueCPRHighLevelStateInitialization", resourceCulture);
            }
        }
        
        internal static string TrueCPRHighLevelStateInitializeForService {
            get {
                return ResourceManager.GetString("TrueCPRHighLevelStateInitializeForService", resourceCulture);
            }
        }
        
        internal static string TrueCPRHighLevelStatePostEventReviewSummary {
            get {
                return ResourceManager.GetString("TrueCPRHighLevelStatePostEventReviewSummary", resourceCulture);
            }
        }
        
        internal static string TrueCPRHighLevelStateService {
            get {
                return ResourceManager.GetString("TrueCPRHighLevelStateService", resourceCulture);
            }
        }
        
        /// <summary>
        /// To add a string, add the resource entry and a property whose key literal matches that
        /// entry, because the getter passes only the literal key.
        /// </summary>
        internal static string TrueCPRHighLevelStateShutdown {
            get {
                return ResourceManager.GetString("TrueCPRHighLevelStateShutdown", resourceCulture);
            }
        }
    }
}
