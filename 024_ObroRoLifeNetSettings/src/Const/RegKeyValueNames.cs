/*
 * Holds the names under which settings values and keys are stored, each as a string that settings
 * classes pass on; CaseAndDeviceFileConfig, for example, gives DisableXMLValidation as the key of
 * a DWordSetting. Only the string on the right reaches storage, and in many entries it differs
 * from the field name, so renaming a field changes nothing stored while editing a string makes the
 * code look under another name. Several strings are shared by two fields. The first block is const
 * and the rest are static fields, which matters for where they can be used.
 */
namespace ObroRo.LifeNetSettings.Const
{
    using System;

    /// <summary>
    /// Every member is const or static, so members are reached through the type name and no
    /// instance holds any state.
    /// </summary>
    internal class RegKeyValueNames
    {
        /// <summary>
        /// The entries down to RemoveDeadBand are const: the compiler copies their values into each
        /// place that uses them, so they can appear in switch case labels and attribute arguments,
        /// which the static fields further down cannot.
        /// </summary>
        public const string ImportDirKey = "ImportDir";
        public const string FailedImportDirKey = "FailedImportDir";
        public const string ImportedDataDir = "ImportedDataDir";
        public const string KeepImportedData = "KeepImportedData";
        public const string EnableSDKIntegration = "EnableSDKIntegration";
        /// <summary>
        /// The stored string is SDKIntegration, without the Dir that the field name carries;
        /// DatabaseImportDir on the next line drops Dir the same way.
        /// </summary>
        public const string SDKIntegrationDir = "SDKIntegration";
        public const string DatabaseImportDir = "DatabaseImport";
        public const string NetworkDriveWaitTimeout = "NetworkDriveWaitTimeout";
        /// <summary>
        /// The field named Password stores pswrd, while SqlServerPassword further down stores
        /// Password, so the field name Password and the string Password belong to two different
        /// entries.
        /// </summary>
        public const string Password = "pswrd";
        /// <summary>
        /// This value name contains spaces and parentheses, and the whole string, exactly as
        /// written, is the name that is looked up.
        /// </summary>
        public const string DisableImpedanceRepairing = "LP15 Revision (Disable Impedance Repairing)";
        public const string PreferAdjustedTime = "PreferAdjustedTime";
        public const string ShowSDKIntegrationSettings = "ShowSDKIntegrationSettings";
        public const string DataEntry = "DataEntry";
        public const string Attachments = "Attachments";
        public const string Exporting = "Exporting";
        public const string DeleteOnExport = "DeleteOnExport";
        public const string StorageSize = "StorageSize";
        public const string RemoveDeadBand = "RemoveDeadBand";
        // CPR Report Creator Constants
        public static string SqlServerInstanceKey = "SQL Server";
        /// <summary>
        /// From SqlServerInstanceKey onward the names are static string fields rather than const,
        /// so their values are read from the field when the code runs instead of being copied into
        /// callers at compile time; these SQL Server entries also contain spaces, as in Master
        /// Database and User Name.
        /// </summary>
        public static string MasterDatabaseKey = "Master Database";
        public static string SqlServerUserKey = "User Name";
        /// <summary>
        /// SqlServerPassword stores the plain string Password, unlike the Password field above,
        /// which stores pswrd.
        /// </summary>
        public static string SqlServerPassword = "Password";
        public static string ConnectionOptionsKey = "Connection Options";

        /// <summary>
        /// Many entries below form families: a base name plus GaugeVisible, Goal, Max and Min
        /// variants, for example CompressionRate, CompressionRateGaugeVisible, CompressionRateGoal,
        /// CompressionRateMax and CompressionRateMin. The Upper and Lower variants of these early
        /// families are declared separately near the end of the class.
        /// </summary>
        public static string AddAnnotationsToCPRByPeriodComments = "AddAnnotationsToCPRByPeriodComments";
        public static string CompressionRate = "CompressionRate";
        public static string CompressionRateGaugeVisible = "CompressionRateGaugeVisible";
        public static string CompressionRateGoal = "CompressionRateGoal";
        public static string CompressionRateMax = "CompressionRateMax";
        public static string CompressionRateMin = "CompressionRateMin";
        public static string CompressionsMinute = "CompressionsMinute";
        public static string CompressionsMinuteGaugeVisible = "CompressionsMinuteGaugeVisible";
        public static string CompressionsMinuteGoal = "CompressionsMinuteGoal";
        public static string CompressionsMinuteMax = "CompressionsMinuteMax";
        public static string CompressionsMinuteMin = "CompressionsMinuteMin";
        public static string CompressionsRatio = "CompressionsRatio";
        public static string CompressionsRatioGaugeVisible = "CompressionsRatioGaugeVisible";
        public static string CompressionsRatioGoal = "CompressionsRatioGoal";
        public static string CompressionsRatioMax = "CompressionsRatioMax";
        public static string CompressionsRatioMin = "CompressionsRatioMin";
        public static string CPRRatio = "CPRRatio";
        public static string CPRRatioGaugeVisible = "CPRRatioGaugeVisible";
        public static string CPRRatioGoal = "CPRRatioGoal";
        public static string CPRRatioMax = "CPRRatioMax";
        public static string CPRRatioMin = "CPRRatioMin";
        public static string DefaultCPRViewMode = "DefaultCPRViewMode";
        public static string IntervalTimeSpan = "IntervalTimeSpan";
        public static string PromptedCompressionsRatio = "PromptedCompressionsRatio";
        public static string PromptedCompressionsRatioGaugeVisible = "PromptedCompressionsRatioGaugeVisible";
        public static string PromptedCompressionsRatioGoal = "PromptedCompressionsRatioGoal";
        public static string PromptedCompressionsRatioMax = "PromptedCompressionsRatioMax";
        public static string PromptedCompressionsRatioMin = "PromptedCompressionsRatioMin";
        public static string PromptedCPRRatio = "PromptedCPRRatio";
        public static string PromptedCPRRatioGaugeVisible = "PromptedCPRRatioGaugeVisible";
        public static string PromptedCPRRatioGoal = "PromptedCPRRatioGoal";
        public static string PromptedCPRRatioMax = "PromptedCPRRatioMax";
        public static string PromptedCPRRatioMin = "PromptedCPRRatioMin";
        public static string QuickViewDisplayTime = "QuickViewDisplayTime";
        public static string ReasonForPause = "ReasonForPause";
        /// <summary>
        /// ReportDurationLimit and ReportDurationLimitEnabled are declared here, while
        /// ReportDurationLimitMin and ReportDurationLimitMax sit further down beside Compatibility.
        /// </summary>
        public static string ReportDurationLimit = "ReportDurationLimit";
        public static string ReportDurationLimitEnabled = "ReportDurationLimitEnabled";
        public static string ReportViewMode = "ReportViewMode";
        public static string SectionIntervalTableCommentVisible = "SectionIntervalTableCommentVisible";
        /// <summary>
        /// These five fields end in Visible, but their stored strings start with SummaryMeas and
        /// drop Visible; for example, SummaryCprNeededVisible stores SummaryMeasCPRNeeded. The
        /// Summary entries after them store their field names unchanged.
        /// </summary>
        public static string SummaryCprNeededVisible = "SummaryMeasCPRNeeded";
        public static string SummaryCprDoneVisible = "SummaryMeasCPRDone";
        public static string SummaryCprNotDoneVisible = "SummaryMeasCPRNotDone";
        public static string SummaryCompressionsDoneVisible = "SummaryMeasCompressionsDone";
        public static string SummaryCompressionsNotDoneVisible = "SummaryMeasCompressionsNotDone";
        public static string SummaryCompressionsNotDefinedVisible = "SummaryCompressionsNotDefinedVisible";
        public static string SummaryCompressionCountVisible = "SummaryCompressionCountVisible";
        public static string SummaryLongestPauseVisible = "SummaryLongestPauseVisible";
        public static string SummaryNumberOfCompressionPausesVisible = "SummaryNumberOfCompressionPausesVisible";
        public static string SummaryCompressionPauseThreshold = "SummaryCompressionPauseThreshold";
        public static string VentilationRate = "VentilationRate";
        public static string VentilationRateGaugeVisible = "VentilationRateGaugeVisible";
        public static string VentilationRateGoal = "VentilationRateGoal";
        public static string VentilationRateMax = "VentilationRateMax";
        public static string VentilationRateMin = "VentilationRateMin";
        public static string VentilationsMinute = "VentilationsMinute";
        public static string VentilationsMinuteGaugeVisible = "VentilationsMinuteGaugeVisible";
        public static string VentilationsMinuteGoal = "VentilationsMinuteGoal";
        public static string VentilationsMinuteMax = "VentilationsMinuteMax";
        public static string VentilationsMinuteMin = "VentilationsMinuteMin";
        public static string TotalNumberOfCompressionsInIntervals = "TotalNumberOfCompressionsInIntervals";
        public static string Compatibility = "Compatibility";
        public static string ReportDurationLimitMin = "ReportDurationLimitMin";
        public static string ReportDurationLimitMax = "ReportDurationLimitMax";
        public static string MaxCommentLinesCount = "MaxCommentLinesCount";
        /// <summary>
        /// The Section entries follow one pattern, Section plus a name plus Visible, as
        /// SectionIntervalTableCommentVisible above also does, and each stores its field name
        /// unchanged.
        /// </summary>
        public static string SectionGaugesVisible = "SectionGaugesVisible";
        public static string SectionInitialRhythmVisible = "SectionInitialRhythmVisible";
        public static string SectionTrendsVisible = "SectionTrendsVisible";
        public static string SectionQuickViewLegendVisible = "SectionQuickViewLegendVisible";
        public static string SectionQuickViewVisible = "SectionQuickViewVisible";
        public static string SectionSummaryVisible = "SectionSummaryVisible";
        public static string SectionShockVisible = "SectionShockVisible";
        public static string SectionCommentsVisible = "SectionCommentsVisible";

        /// <summary>
        /// SACPauseThreshold stores CPRPauseThreshold, not a SAC-prefixed name, unlike the SAC
        /// entries after it, which store their field names.
        /// </summary>
        public static string SACPauseThreshold = "CPRPauseThreshold";
        public static string SACCompressionPauseThreshold = "SACCompressionPauseThreshold";
        public static string SACMinimumTimeInterval = "SACMinimumTimeInterval";
        public static string SACMinimumTimeIntervalVentilation = "SACMinimumTimeIntervalVentilation";
        public static string SACMinimumCompressions = "SACMinimumCompressions";
        public static string SACIntervalTimeSpan = "SACIntervalTimeSpan";
        /// <summary>
        /// CPRPeriodInterval stores CompressionsBoundaryOffsetTime, a string that shares no words
        /// with the field name, so search by the string when tracing stored data.
        /// </summary>
        public static string CPRPeriodInterval = "CompressionsBoundaryOffsetTime";

        /// <summary>
        /// The CompressionDepth, CompressionDepthPercentageInTarget, CompressionsWithFullRecoil and
        /// GoodCompressions families declare all seven variants together, Upper and Lower included,
        /// unlike the earlier families.
        /// </summary>
        public static string CompressionDepth = "CompressionDepth";
        public static string CompressionDepthGaugeVisible = "CompressionDepthGaugeVisible";
        public static string CompressionDepthGoal = "CompressionDepthGoal";
        public static string CompressionDepthMax = "CompressionDepthMax";
        public static string CompressionDepthMin = "CompressionDepthMin";
        public static string CompressionDepthUpper = "CompressionDepthUpper";
        public static string CompressionDepthLower = "CompressionDepthLower";
        public static string CompressionDepthUsesDeviceConfigurationGoals = "CompressionDepthUsesDeviceConfigurationGoals";
        public static string CompressionDepthPercentageInTarget = "CompressionDepthPercentageInTarget";
        public static string CompressionDepthPercentageInTargetGaugeVisible = "CompressionDepthPercentageInTargetGaugeVisible";
        public static string CompressionDepthPercentageInTargetGoal = "CompressionDepthPercentageInTargetGoal";
        public static string CompressionDepthPercentageInTargetMax = "CompressionDepthPercentageInTargetMax";
        public static string CompressionDepthPercentageInTargetMin = "CompressionDepthPercentageInTargetMin";
        public static string CompressionDepthPercentageInTargetUpper = "CompressionDepthPercentageInTargetUpper";
        public static string CompressionDepthPercentageInTargetLower = "CompressionDepthPercentageInTargetLower";
        public static string CompressionsWithFullRecoil = "CompressionsWithFullRecoil";
        public static string CompressionsWithFullRecoilGaugeVisible = "CompressionsWithFullRecoilGaugeVisible";
        public static string CompressionsWithFullRecoilGoal = "CompressionsWithFullRecoilGoal";
        public static string CompressionsWithFullRecoilMax = "CompressionsWithFullRecoilMax";
        public static string CompressionsWithFullRecoilMin = "CompressionsWithFullRecoilMin";
        public static string CompressionsWithFullRecoilUpper = "CompressionsWithFullRecoilUpper";
        public static string CompressionsWithFullRecoilLower = "CompressionsWithFullRecoilLower";
        public static string GoodCompressions = "GoodCompressions";
        public static string GoodCompressionsGaugeVisible = "GoodCompressionsGaugeVisible";
        public static string GoodCompressionsGoal = "GoodCompressionsGoal";
        public static string GoodCompressionsMax = "GoodCompressionsMax";
        public static string GoodCompressionsMin = "GoodCompressionsMin";
        public static string GoodCompressionsUpper = "GoodCompressionsUpper";
        public static string GoodCompressionsLower = "GoodCompressionsLower";
        /// <summary>
        /// The four sternum height entries come only as a base name and a GaugeVisible variant,
        /// with no Goal, Max, Min, Upper or Lower.
        /// </summary>
        public static string AverageSternumHeightAtMaxRecoilHMethod = "AverageSternumHeightAtMaxRecoilHMethod";
        public static string AverageSternumHeightAtMaxRecoilHMethodGaugeVisible = "AverageSternumHeightAtMaxRecoilHMethodGaugeVisible";
        public static string AverageSternumHeightAtMaxRecoilXDimension = "AverageSternumHeightAtMaxRecoilXDimension";
        public static string AverageSternumHeightAtMaxRecoilXDimensionGaugeVisible = "AverageSternumHeightAtMaxRecoilXDimensionGaugeVisible";
        public static string CompressionDepthAsFractionOfSternumHeightHMethod = "CompressionDepthAsFractionOfSternumHeightHMethod";
        public static string CompressionDepthAsFractionOfSternumHeightHMethodGaugeVisible = "CompressionDepthAsFractionOfSternumHeightHMethodGaugeVisible";
        public static string CompressionDepthAsFractionOfSternumHeightXDimension = "CompressionDepthAsFractionOfSternumHeightXDimension";
        public static string CompressionDepthAsFractionOfSternumHeightXDimensionGaugeVisible = "CompressionDepthAsFractionOfSternumHeightXDimensionGaugeVisible";
        public static string StopReportOnLastChestCompression = "StopReportOnLastChestCompression";

        //Graph constants
        public static string QRSEnable = "QRSEnable";
        public static string WEnable = "WEnable";
        public static string DampEnable = "DampEnable";
        public static string ZPreShockOnly = "ZPreShockOnly";
        public static string ZEnable = "ZEnable";
        public static string Justification = "Justification";
        public static string Interpretation = "Interpretation";
        public static string SweepSpeed = "SweepSpeed";
        public static string TwelveLeadChannels = "TwelveLeadChannels";
        public static string TwelveLeadType = "TwelveLeadType";
        public static string FineGrid = "FineGrid";

        public static string AudioOffset = "AudioOffset";

        /// <summary>
        /// ArtifactFilterEnabled stores ECGFilter, the same string as the ECGFilter field below, so
        /// both fields name one stored value whenever they are read under the same key.
        /// </summary>
        public static string ArtifactFilterEnabled = "ECGFilter";
        /// <summary>
        /// These two fields drop the Enabled ending of their field names in the stored strings.
        /// </summary>
        public static string TrueCPRPhysioOnlyViewEnabled = "TrueCPRPhysioOnlyView";
        public static string RosettaViewEnabled = "RosettaView";

        /// <summary>
        /// This stored name contains spaces, like the SQL Server entries above.
        /// </summary>
        public static string ToolBarIconSize = "ToolBar Icon Size";

        public static string UserImportPath = "UserImportPath";

        public static string Filter = "Filter";
        public static string DefaultQuickFilter = "DefaultQuickFilter";

        public static string SerialNumber = "SerialNumber";
        public static string Features = "Features";
        public static string Version = "Version";
        /// <summary>
        /// Language stores ProductLanguage.
        /// </summary>
        public static string Language = "ProductLanguage";
        public static string InstallDir = "InstallDir";
        public static string BinariesPath = "BinariesPath";
        public static string CPRPrint = "CPRPrint";
        /// <summary>
        /// Same string as ArtifactFilterEnabled above.
        /// </summary>
        public static string ECGFilter = "ECGFilter";
        /// <summary>
        /// Short generic strings such as Name, Label, Default, Type and Number identify a value
        /// only together with the key they are read under, so the same string under two keys names
        /// two different values.
        /// </summary>
        public static string Name = "Name";
        public static string BackColor = "BackColor";
        public static string ForeColor = "ForeColor";
        public static string GridColor = "GridColor";

        /// <summary>
        /// LeadColor and LeadWidth store only Color and Width, without the Lead of their field
        /// names.
        /// </summary>
        public static string LeadColor = "Color";
        public static string LeadWidth = "Width";
        public static string ActiveScheme = "ActiveScheme";

        public static string RecoilIndicatorColor = "RecoilIndicatorColor";
        public static string PauseIndicatorColor = "PauseIndicatorColor";
        public static string TargetZoneColor = "TargetZoneColor";

        public static string DisableXMLValidation = "DisableXMLValidation";
        public static string DisableSessionNameCheck = "DisableSessionNameCheck";

        public static string RunningApplicationsUser = "RunningApplicationsUser";
        public static string ConfigPath = "ConfigPath";
        public static string Organization = "Organization";

        public static string ShowPatient = "ShowPatient";
        public static string ShowService = "ShowService";
        public static string InitialRhythm = "InitialRhythm";
        public static string Alarm = "Alarm";
        public static string CheckPatient = "CheckPatient";
        public static string Analysis = "Analysis";
        public static string Shock = "Shock";
        public static string TwelveLead = "TwelveLead";
        public static string Pacing = "Pacing";
        public static string Printing = "Printing";
        public static string Annotations = "Annotations";

        public static string TwelveLeadFilter = "TwelveLeadFilter";

        public static string CodeSummaryFilter = "CodeSummaryFilter";

        public static string VehicleDispatch = "VehicleDispatch";
        public static string CallReceipt = "CallReceipt";

        public static string PopulationServed = "PopulationServed";

        public static string TemperatureUnits = "TemperatureUnits";
        public static string BPUnits = "BPUnits";
        public static string EtC02Units = "EtC02Units";
        public static string DepthUnits = "DepthUnits";

        public static string PrintScheme = "PrintScheme";

        public static string AttachmentDir = "AttachmentDir";
        public static string DownloadDir = "DownloadDir";

        public static string LocationId = "LocationId";
        public static string PatientId = "PatientId";
        public static string IncidentId = "IncidentId";
        public static string HotKeys = "HotKeys";

        public static string UIStyle = "UIStyle";
        public static string TimeAdjustment = "TimeAdjustment";
        public static string LastDownload = "LastDownload";
        public static string AdvFeatures = "AdvFeatures";

        public static string Label = "Label";
        public static string Default = "Default";
        public static string Type = "Type";
        public static string Number = "Number";

        /// <summary>
        /// The Width entries here and the second group below store their field names unchanged;
        /// LastName sits between the two groups and has no Width ending.
        /// </summary>
        public static string EditWidth = "EditWidth";
        public static string AttachmentWidth = "AttachmentWidth";
        public static string ExportWidth = "ExportWidth";
        public static string PrintWidth = "PrintWidth";
        public static string AutoCompleteWidth = "AutoCompleteWidth";
        public static string LastName = "LastName";

        public static string PatientIdWidth = "PatientIdWidth";
        public static string IncidentIdWidth = "IncidentIdWidth";
        public static string PowerOnWidth = "PowerOnWidth";
        public static string DeviceTypeWidth = "DeviceTypeWidth";
        public static string DeviceIdWidth = "DeviceIdWidth";

        public static string FileName = "FileName";
        public static string wh = "wh";

        /// <summary>
        /// Form stores the lower-case string form, so the capital F of the field name is not part
        /// of the stored name.
        /// </summary>
        public static string Form = "form";

        /// <summary>
        /// Mandatory has the same string as IncidentDataMandatory below, just as Filter and Label
        /// share theirs with IncidentDataFilter and IncidentDataLabel, so each pair names one
        /// stored value when read under the same key.
        /// </summary>
        public static string Mandatory = "Mandatory";
        public static string Show = "Show";

        public static string LN3ProgressTimeoutSeconds = "LN3ProgressTimeoutSeconds";
        public static string LN3TimeSyncMaxLag = "LN3TimeSyncMaxLag";
        public static string StopSerialBaudUpshift = "StopSerialBaudUpshift";
        public static string MaxSizeNonReport = "MaxSizeNonReport";
        public static string MinMarginReports = "MinMarginReports";
        public static string ReportSizeMultiple = "ReportSizeMultiple";
        public static string SplitFileTransfer = "SplitFileTransfer";
        public static string UseConversionPercent = "UseConversionPercent";
        public static string ClockUpdateEnabled = "ClockUpdateEnabled";
        public static string ExtendedTimeout = "ExtendedTimeout";
        public static string ExtendedTimeoutValue = "ExtendedTimeoutValue";
        public static string HiddenDirectoryScheme = "HiddenDirectoryScheme";
        /// <summary>
        /// MigrationDataOn stores MigrationData, dropping On; the other entries from
        /// LN3ProgressTimeoutSeconds to here store their field names unchanged.
        /// </summary>
        public static string MigrationDataOn = "MigrationData";

        public static string AudioObjectAutoImportOn = "AudioObjectAutoImportOn";
        public static string AutoImportOn = "AutoImportOn";


        /// <summary>
        /// DevCommRcvPath stores BasePath, a string that shares nothing with the field name.
        /// </summary>
        public static string DevCommRcvPath = "BasePath";
        public static string DriveLimit = "DriveLimit";

        public static string DefaultDevice = "DefaultDevice";
        /// <summary>
        /// DefaultDevice and SkipDeviceSelection form a pair of the same shape as DefaultLpPatient
        /// and SkipLpPatientSelection below and DefaultTrueCPRPatient and
        /// SkipTrueCPRPatientSelection further down.
        /// </summary>
        public static string SkipDeviceSelection = "SkipDeviceSelection";

        public static string DefaultLpPatient = "DefaultLpPatient";
        public static string SkipLpPatientSelection = "SkipLpPatientSelection";

        public static string DeleteTrueCPRLogsAfterDownload = "DeleteTrueCPRLogsAfterDownload";

        // CLS Settings

        public static string EditIncidentData = "EditIncidentData";
        public static string RefreshCaseList = "RefreshCaseList";

        /// <summary>
        /// InstructionReplacement stores only Replacement, and ReplacementFormat further down
        /// stores only Format.
        /// </summary>
        public static string InstructionReplacement = "Replacement";
        public static string IncidentDataMandatory = "Mandatory";
        public static string IncidentDataFilter = "Filter";
        public static string IncidentDataLabel = "Label";
        /// <summary>
        /// These are the Upper and Lower variants of the CPRRatio, PromptedCPRRatio,
        /// CompressionsRatio, CompressionRate, CompressionsMinute, VentilationRate,
        /// VentilationsMinute and PromptedCompressionsRatio families, whose GaugeVisible, Goal, Max
        /// and Min variants are declared in the report block above. Each of them stores its field
        /// name unchanged.
        /// </summary>
        public static string CPRRatioUpper = "CPRRatioUpper";
        public static string CPRRatioLower = "CPRRatioLower";
        public static string PromptedCPRRatioUpper = "PromptedCPRRatioUpper";
        public static string PromptedCPRRatioLower = "PromptedCPRRatioLower";
        public static string CompressionsRatioUpper = "CompressionsRatioUpper";
        public static string CompressionsRatioLower = "CompressionsRatioLower";
        public static string CompressionRateUpper = "CompressionRateUpper";
        public static string CompressionRateLower = "CompressionRateLower";
        public static string CompressionsMinuteUpper = "CompressionsMinuteUpper";
        public static string CompressionsMinuteLower = "CompressionsMinuteLower";
        public static string VentilationRateUpper = "VentilationRateUpper";
        public static string VentilationRateLower = "VentilationRateLower";
        public static string VentilationsMinuteUpper = "VentilationsMinuteUpper";
        public static string VentilationsMinuteLower = "VentilationsMinuteLower";
        public static string PromptedCompressionsRatioUpper = "PromptedCompressionsRatioUpper";
        public static string PromptedCompressionsRatioLower = "PromptedCompressionsRatioLower";

        public static string DisplayPatientsLogs = "DisplayPatientsLogs";
        /// <summary>
        /// IsVDACEnabledForEditing stores IsVDACEditable.
        /// </summary>
        public static string IsVDACEnabledForEditing = "IsVDACEditable";

        public static string Refractory = "Refractory";
        public static string LowerThreshold = "LowerThreshold";
        public static string UpperThreshold = "UpperThreshold";
        /// <summary>
        /// Help stores InstallHelp.
        /// </summary>
        public static string Help = "InstallHelp";
        public static string DefaultTrueCPRPatient = "DefaultTrueCPRPatient";
        public static string SkipTrueCPRPatientSelection = "SkipTrueCPRPatientSelection";
        public static string SqlServerInstalled = "SqlServerInstalled";

        public static string CaseListRefreshTimeoutInSec = "CaseListRefreshTimeoutInSec";
        public static string CacheExpirationTime = "CacheExpirationTime";
        public static string MaxCacheSize = "MaxCacheSize";
        public static string MaxCachedFiles = "MaxCachedFiles";
        public static string DesiredFreeDiskSpace = "DesiredFreeDiskSpace";
        public static string SummaryReportDataExecutionTimeoutInSec = "SummaryReportDataExecutionTimeoutInSec";
        /// <summary>
        /// ReplacementFormat stores the generic string Format, which is only distinct under the key
        /// it is read from.
        /// </summary>
        public static string ReplacementFormat = "Format";
        public static string CleanUpTimeout = "CleanUpTimeout";
        /// <summary>
        /// EnableAudioDownload stores AudioDownloadEnabled, with Enabled moved to the end.
        /// </summary>
        public static string EnableAudioDownload = "AudioDownloadEnabled";

        public static string UseDefaults = "UseDefaults";

        /// <summary>
        /// Each LpCr2 setting has a twin whose stored name is the setting's name with IsUIEnabled
        /// in front.
        /// </summary>
        public static string LpCr2TransmitPatientDataMode = "LpCr2TransmitPatientDataMode";
        public static string IsUIEnabledLpCr2TransmitPatientDataMode = "IsUIEnabledLpCr2TransmitPatientDataMode";

        public static string LpCr2DisplayPadsOnEventOnly = "LpCr2DisplayPadsOnEventOnly";
        public static string IsUIEnabledLpCr2DisplayPadsOnEventOnly = "IsUIEnabledLpCr2DisplayPadsOnEventOnly";
    }
}
