namespace ObroRo.LifeNetSettings.Const
{
    /// <summary>
    /// The list of Registry Keys in PCS
    /// </summary>
    internal static class RegKeys
    {
        /// <summary>
        /// The RegKey contains data for all database connections.
        /// </summary>
        public static string DataConnections = "DataConnections";

        /// <summary>
        /// This Regkey contains data for the Master Database Connection.
        /// </summary>
        public static string MasterDatabase = "MasterDatabase";

        /// <summary>
        /// This Regkey contains data related to importing settings.
        /// </summary>
        public static string ImportingSettings = "ImportingSettings";

        /// <summary>
        /// This Regkey contains data related to importing service.
        /// </summary>
        public static string ImportingService = "ImportingService";

        /// <summary>
        /// The RegKey contains data for the CodeStatReviewer Application.
        /// </summary>
        public static string CSReviewer = "CodeStatReviewer";

        /// <summary>
        /// The RegKey contains data for the CPR Analysis Regkey.
        /// </summary>
        public static string CPRAnalysis = "CPRAnalysis";

        /// <summary>
        /// The RegKey contains all the CPR related data.
        /// </summary>
        public static string CPRConfiguration = "CPRConfiguration";

        /// <summary>
        /// The RegKey contains all the True CPR related data.
        /// </summary>
        public static string TrueCPRConfiguration = "TrueCPRConfiguration";

        /// <summary>
        /// The RegKey contains all the SAC related data.
        /// </summary>
        public static string SACSettings = "SACSettings";

        /// <summary>
        /// The RegKey contains all the ECG Viewer data.
        /// </summary>
        public static string Viewers = "Viewers";

        /// <summary>
        /// The list of case data
        /// </summary>
        public static string CaseList = "CaseList";

        /// <summary>
        /// This Regkey contains Calibration settings.
        /// </summary>
        public static string Calibration = "Calibration";

        /// <summary>
        /// The RegKey contains data for the Display Color Schemas.
        /// </summary>
        public static string DisplayColorSchemas = "DisplayColorSchemas";

        /// <summary>
        /// The RegKey contains data for the Print Color Schemas.
        /// </summary>
        public static string PrintColorSchemas = "PrintColorScheme";

        /// <summary>
        /// The regkey for all the color schemas configured currently
        /// </summary>
        public static string ColorSchemasConfig = "ColorSchemasConfig";

        /// <summary>
        /// The regkey for scheme name currently
        /// </summary>
        public static string SchemeName = "Scheme{0}";

        /// <summary>
        /// This Regkey contains Display settings.
        /// </summary>
        public static string Display = "Display";

        /// <summary>
        /// This Regkey contains data for Case and Device file Path
        /// </summary>
        public static string CaseAndDeviceFile = "CaseAndDeviceFile";

        /// <summary>
        /// Plain subkey name without placeholders. None of the fixed branches in
        /// RegistryBranchProvider uses it.
        /// </summary>
        public static string Buckle = "Buckle";

        /// <summary>
        /// Settings that are common to most/all users.
        /// </summary>
        public static string Common = "Common";

        /// <summary>
        /// The regkey for page arrangement in property frame for twelvelead 
        ///  <para>Value is composed by:
        ///  <code>"{0}\OrderOfPageInPropertyFrame"</code>
        /// </para></summary>
        public static string OrderOfPageInPropertyFrame = @"{0}\OrderOfPageInPropertyFrame";

        /// <summary>
        /// Regkey for clsid numbers
        /// </summary>
        public static string CLSID = "CLSID";

        /// <summary>
        /// Contains ECG related registry settings for Continuous.
        /// NOTE: Not sure why the name is misspelled.
        /// </summary>
        public static string Continuous = "Continious";

        /// <summary>
        /// Regkey for TwelveLead
        /// 
        /// </summary>
        public static string TwelveLead = "Twelvelead";

        /// <summary>
        /// The RegKey contains Audio related settings.
        /// </summary>
        public static string Audio = "Audio";

        /// <summary>
        /// The RegKey contains Case Reports configuration data.
        /// </summary>
        public static string CaseReports = "CaseReports";

        /// <summary>
        /// The Regkey contains from the LifeNetTrace data.
        /// </summary>
        public static string Filters = "Filters";

        /// <summary>
        /// This Regkey contains Unit settings.
        /// </summary>
        public static string Units = "Units";

        /// <summary>
        /// The Regkey contains Print page layout scheme settings.
        /// </summary>
        public static string PrintScheme = "PrintScheme";

        /// <summary>
        /// Registry key for products regarding to download settings
        /// </summary>
        public static string Download = "Download";

        /// <summary>
        /// The Registry key for patient property Age
        /// </summary>
        public static string Age = "Age";

        /// <summary>
        /// The Registry key for patient property First Name
        /// </summary>
        public static string FirstName = "FirstName";

        /// <summary>
        /// The Registry key for patient property Last Name
        /// </summary>
        public static string LastName = "LastName";

        /// <summary>
        /// The Registry key for patient property sex
        /// </summary>
        public static string Sex = "Sex";

        /// <summary>
        /// The Registry key for Case Studies property Location
        /// </summary>
        public static string Location = "Location";

        /// <summary>
        /// The Registry key for Case Studies property Incident Id
        /// </summary>
        public static string IncidentId = "IncidentId";

        /// <summary>
        /// The Registry key for patient property Patient Click Id
        /// </summary>
        public static string PatientRecordId = "PatientRecordId";

        /// <summary>
        /// Settings relating to device communication.
        /// Includes IrDa/serial port version.
        /// </summary>
        public static string DevComm = "DevComm";
        /// <summary>
        /// settings relating to overrides of memory allocations
        /// </summary>
        public static string Overrides = "Overrides";

        /// <summary>
        /// Regkey for RetreiveDefaults  
        /// </summary>
        public static string RetreiveDefaults = "RetreiveDefaults";

        /// <summary>
        /// Regkey for case list dictionary
        /// </summary>
        public static string DirCaseList = "DirCaseList";

        /// <summary>
        /// Regkey for list of configured responders
        /// </summary>
        public static string Responders = "Responders";

        /// <summary>
        /// Regkey for list of configured locations
        /// </summary>
        public static string Locations = "Locations";

        /// <summary>
        /// Regkey for data transfer client
        /// </summary>
        public static string DTClient = "DTClient";

        /// <summary>
        /// Regkey for data input folders
        /// </summary>
        public static string Folders = "Folders";

        /// <summary>
        /// Regkey for Data Entry Configuration
        /// </summary>
        public static string DataEntry = "DataEntry";

        /// <summary>
        /// Regkey for Custom Device Converter
        /// </summary>
        public static string DeviceConverters = "DeviceConverters";

        /// <summary>
        /// Regkey for Download Page in DataTransfer
        /// </summary>
        public static string DownloadWizard = "DownloadWizard";

        /// <summary>
        /// Regkey for Incident Data
        /// </summary>
        public static string IncidentData = "IncidentData";

        /// <summary>
        /// Regkey for AssignedPorts
        /// </summary>
        public static string AssignedPorts = "AssignedPorts";

        /// <summary>
        /// Regkey for Instruction Replacements
        /// </summary>
        public static string InstructionsReplacement = "InstructionsReplacements";

        /// <summary>
        /// Key for Data Transfer Settings
        /// </summary>
        public static string DataTransfer = "DataTransfer";

        /// <summary>
        /// Registry Key to store custom field names.
        /// </summary>
        public static string CustomFields = "CustomFields";

        /// <summary>
        /// Registry key to store All DT client settings
        /// </summary>
        public static string DtClient = "DTClient";

        /// <summary>
        /// Registry key to store case auto process configuration
        /// </summary>
        public static string CaseAutoProcess = "CaseAutoProcess";

        /// <summary>
        /// Regkey for Web Client Sites
        /// </summary>
        public static string Sites = "Sites";

        /// <summary>
        /// Regkey for Reports used in Webclient
        /// </summary>
        public static string Reports = "Reports";

        /// <summary>
        /// SecondStorage RegKey Name
        /// </summary>
        public static string SS = "SS";

        /// <summary>
        /// RegKey that contains UnknownApp settings.
        /// </summary>
        public static string UnknownApp = "UnknownApp";

        /// <summary>
        /// RegKey that contains Component Information.
        /// </summary>
        public static string Components = "Components";

        /// <summary>
        /// RegKey that contains VDAC Intelitool configuration.
        /// </summary>
        public static string VDAC = "VDAC";

        /// <summary>
        /// Plain subkey name without placeholders, like Buckle.
        /// </summary>
        public static string GeneralSettings = "GeneralSettings";

        /// <summary>
        /// Used for both the Sdk and SdkComponents branches, giving ...\10.1\SDK and
        /// ...\10.1\SDK\Components. Windows registry key names ignore case, so "SDK" and "Sdk"
        /// address the same key. RegistryBranchProvider reads this field, along with CSReviewer,
        /// DataTransfer, UnknownApp and Components, only once during its static construction.
        /// Assigning these fields afterwards does not change the cached branches.
        /// </summary>
        public static string Sdk = "SDK";
    }
}
