namespace ObroRo.CodeStatDataModel.Resources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class LocalizableFieldLabels {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizableFieldLabels() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObroRo.CodeStatDataModel.Resources.LocalizableFieldLabels", typeof(LocalizableFieldLabels).Assembly);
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
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Address Line1.
        /// </summary>
        public static string AddressLine1 {
            get {
                return ResourceManager.GetString("AddressLine1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Address Line2.
        /// </summary>
        public static string AddressLine2 {
            get {
                return ResourceManager.GetString("AddressLine2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device ID.
        /// </summary>
        public static string AssociatedDeviceEntityDeviceId {
            get {
                return ResourceManager.GetString("AssociatedDeviceEntityDeviceId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Model.
        /// </summary>
        public static string AssociatedDeviceEntityDeviceModel {
            get {
                return ResourceManager.GetString("AssociatedDeviceEntityDeviceModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serial Number.
        /// </summary>
        public static string AssociatedDeviceEntitySerialNumber {
            get {
                return ResourceManager.GetString("AssociatedDeviceEntitySerialNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CPR by Bystander.
        /// </summary>
        public static string CardiacBystanderCPR {
            get {
                return ResourceManager.GetString("CardiacBystanderCPR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arrest Confirmed.
        /// </summary>
        public static string CardiacConfirmedArrest {
            get {
                return ResourceManager.GetString("CardiacConfirmedArrest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MI Confirmed.
        /// </summary>
        public static string CardiacConfirmedMI {
            get {
                return ResourceManager.GetString("CardiacConfirmedMI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cardiac Etiology Indicated.
        /// </summary>
        public static string CardiacEtiologyFlag {
            get {
                return ResourceManager.GetString("CardiacEtiologyFlag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Possible MI.
        /// </summary>
        public static string CardiacPossibleMI {
            get {
                return ResourceManager.GetString("CardiacPossibleMI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resuscitation Attempted.
        /// </summary>
        public static string CardiacResuscitationAttempted {
            get {
                return ResourceManager.GetString("CardiacResuscitationAttempted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ROSC After CPR.
        /// </summary>
        public static string CardiacROSC {
            get {
                return ResourceManager.GetString("CardiacROSC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ST Elevation.
        /// </summary>
        public static string CardiacSTElevation {
            get {
                return ResourceManager.GetString("CardiacSTElevation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Defibrillator Time.
        /// </summary>
        public static string CaseEventDeviceTime {
            get {
                return ResourceManager.GetString("CaseEventDeviceTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Waveform Included.
        /// </summary>
        public static string CaseEventIncludeWaveform {
            get {
                return ResourceManager.GetString("CaseEventIncludeWaveform", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event Note.
        /// </summary>
        public static string CaseEventNote {
            get {
                return ResourceManager.GetString("CaseEventNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Responder ID.
        /// </summary>
        public static string CaseEventProviderId {
            get {
                return ResourceManager.GetString("CaseEventProviderId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site.
        /// </summary>
        public static string CaseSite {
            get {
                return ResourceManager.GetString("CaseSite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device ID.
        /// </summary>
        public static string DevicePatientRecordDeviceId {
            get {
                return ResourceManager.GetString("DevicePatientRecordDeviceId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Model.
        /// </summary>
        public static string DevicePatientRecordDeviceModel {
            get {
                return ResourceManager.GetString("DevicePatientRecordDeviceModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Serial Number.
        /// </summary>
        public static string DevicePatientRecordDeviceSerialNumber {
            get {
                return ResourceManager.GetString("DevicePatientRecordDeviceSerialNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Record ID.
        /// </summary>
        public static string DevicePatientRecordRecordId {
            get {
                return ResourceManager.GetString("DevicePatientRecordRecordId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System Clock &amp; PC Clock Diff.
        /// </summary>
        public static string DevicePatientRecordSystemTimeAdjustment {
            get {
                return ResourceManager.GetString("DevicePatientRecordSystemTimeAdjustment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Clock Changed By.
        /// </summary>
        public static string DevicePatientRecordTimeAdjustmentType {
            get {
                return ResourceManager.GetString("DevicePatientRecordTimeAdjustmentType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User &amp; PC Clock Diff.
        /// </summary>
        public static string DevicePatientRecordUserTimeAdjustment {
            get {
                return ResourceManager.GetString("DevicePatientRecordUserTimeAdjustment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Responder Type.
        /// </summary>
        public static string EventProviderType {
            get {
                return ResourceManager.GetString("EventProviderType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incident Location.
        /// </summary>
        public static string IncidentLocationName {
            get {
                return ResourceManager.GetString("IncidentLocationName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Incident Id.
        /// </summary>
        public static string IncidentUserEnteredId {
            get {
                return ResourceManager.GetString("IncidentUserEnteredId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string LocationInfoEntityDescription {
            get {
                return ResourceManager.GetString("LocationInfoEntityDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MAC Address.
        /// </summary>
        public static string LocationInfoEntityMACAddress {
            get {
                return ResourceManager.GetString("LocationInfoEntityMACAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transmission Time.
        /// </summary>
        public static string LocationInfoEntityTransmissionTime {
            get {
                return ResourceManager.GetString("LocationInfoEntityTransmissionTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string LocationInfoEntityType {
            get {
                return ResourceManager.GetString("LocationInfoEntityType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CPC at Discharge.
        /// </summary>
        public static string OutcomeCPCAtDischarge {
            get {
                return ResourceManager.GetString("OutcomeCPCAtDischarge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OPC at Discharge.
        /// </summary>
        public static string OutcomeOPCAtDischarge {
            get {
                return ResourceManager.GetString("OutcomeOPCAtDischarge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Survived to Admission.
        /// </summary>
        public static string OutcomeSurvivedToAdmission {
            get {
                return ResourceManager.GetString("OutcomeSurvivedToAdmission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Survived to Discharge.
        /// </summary>
        public static string OutcomeSurvivedToDischarge {
            get {
                return ResourceManager.GetString("OutcomeSurvivedToDischarge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Survived to ED.
        /// </summary>
        public static string OutcomeSurvivedToED {
            get {
                return ResourceManager.GetString("OutcomeSurvivedToED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Survived to 1 Year.
        /// </summary>
        public static string OutcomeSurvivedToOneYear {
            get {
                return ResourceManager.GetString("OutcomeSurvivedToOneYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gender.
        /// </summary>
        public static string PatientGender {
            get {
                return ResourceManager.GetString("PatientGender", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to National ID.
        /// </summary>
        public static string PatientNationalId {
            get {
                return ResourceManager.GetString("PatientNationalId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phone Number.
        /// </summary>
        public static string PatientPhoneNumber {
            get {
                return ResourceManager.GetString("PatientPhoneNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ID.
        /// </summary>
        public static string PatientUserEnteredId {
            get {
                return ResourceManager.GetString("PatientUserEnteredId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First Name.
        /// </summary>
        public static string PersonNameFirst {
            get {
                return ResourceManager.GetString("PersonNameFirst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last Name.
        /// </summary>
        public static string PersonNameLast {
            get {
                return ResourceManager.GetString("PersonNameLast", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Middle Name.
        /// </summary>
        public static string PersonNameMiddle {
            get {
                return ResourceManager.GetString("PersonNameMiddle", resourceCulture);
            }
        }
    }
}
