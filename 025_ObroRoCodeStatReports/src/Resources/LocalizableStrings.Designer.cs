namespace ObroRo.CodeStat.Reports.Resources {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class LocalizableStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizableStrings() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObroRo.CodeStat.Reports.Resources.LocalizableStrings", typeof(LocalizableStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string ActualResponseInterval {
            get {
                return ResourceManager.GetString("ActualResponseInterval", resourceCulture);
            }
        }
        
        public static string Address1stLabel {
            get {
                return ResourceManager.GetString("Address1stLabel", resourceCulture);
            }
        }
        
        public static string Address2ndLabel {
            get {
                return ResourceManager.GetString("Address2ndLabel", resourceCulture);
            }
        }
        
        public static string AddressInfoLabel {
            get {
                return ResourceManager.GetString("AddressInfoLabel", resourceCulture);
            }
        }
        
        public static string Admitted {
            get {
                return ResourceManager.GetString("Admitted", resourceCulture);
            }
        }
        
        public static string Age {
            get {
                return ResourceManager.GetString("Age", resourceCulture);
            }
        }
        
        public static string AgeAtIncientLabel {
            get {
                return ResourceManager.GetString("AgeAtIncientLabel", resourceCulture);
            }
        }
        
        public static string AliveOneYear {
            get {
                return ResourceManager.GetString("AliveOneYear", resourceCulture);
            }
        }
        
        public static string AnyROSC {
            get {
                return ResourceManager.GetString("AnyROSC", resourceCulture);
            }
        }
        
        public static string AnyROSCHdr {
            get {
                return ResourceManager.GetString("AnyROSCHdr", resourceCulture);
            }
        }
        
        public static string ArrestNotWitnessed {
            get {
                return ResourceManager.GetString("ArrestNotWitnessed", resourceCulture);
            }
        }
        
        public static string ArrestWitnessed {
            get {
                return ResourceManager.GetString("ArrestWitnessed", resourceCulture);
            }
        }
        
        public static string ArrestWitnessedBystander {
            get {
                return ResourceManager.GetString("ArrestWitnessedBystander", resourceCulture);
            }
        }
        
        public static string ArrestWitnessedEMS {
            get {
                return ResourceManager.GetString("ArrestWitnessedEMS", resourceCulture);
            }
        }
        
        public static string ArriveDestinationTimeLabel {
            get {
                return ResourceManager.GetString("ArriveDestinationTimeLabel", resourceCulture);
            }
        }
        
        public static string ArrivePatientLabel {
            get {
                return ResourceManager.GetString("ArrivePatientLabel", resourceCulture);
            }
        }
        
        public static string ArriveSceneLabel {
            get {
                return ResourceManager.GetString("ArriveSceneLabel", resourceCulture);
            }
        }
        
        public static string Average {
            get {
                return ResourceManager.GetString("Average", resourceCulture);
            }
        }
        
        public static string BatteryInstalationLabel {
            get {
                return ResourceManager.GetString("BatteryInstalationLabel", resourceCulture);
            }
        }
        
        public static string BatteryMinutesUsedLabel {
            get {
                return ResourceManager.GetString("BatteryMinutesUsedLabel", resourceCulture);
            }
        }
        
        public static string BatteryRechargeRateLabel {
            get {
                return ResourceManager.GetString("BatteryRechargeRateLabel", resourceCulture);
            }
        }
        
        public static string BatteryStatusLabel {
            get {
                return ResourceManager.GetString("BatteryStatusLabel", resourceCulture);
            }
        }
        
        public static string BystanderCPR {
            get {
                return ResourceManager.GetString("BystanderCPR", resourceCulture);
            }
        }
        
        public static string CallDateLabel {
            get {
                return ResourceManager.GetString("CallDateLabel", resourceCulture);
            }
        }
        
        public static string CallInfoLabel {
            get {
                return ResourceManager.GetString("CallInfoLabel", resourceCulture);
            }
        }
        
        public static string CallReceiptToArriveScene {
            get {
                return ResourceManager.GetString("CallReceiptToArriveScene", resourceCulture);
            }
        }
        
        public static string CallReceiptToTeamArrival {
            get {
                return ResourceManager.GetString("CallReceiptToTeamArrival", resourceCulture);
            }
        }
        
        public static string CallTimeLabel {
            get {
                return ResourceManager.GetString("CallTimeLabel", resourceCulture);
            }
        }
        
        public static string Cardiac {
            get {
                return ResourceManager.GetString("Cardiac", resourceCulture);
            }
        }
        
        public static string CardiacArrestReport {
            get {
                return ResourceManager.GetString("CardiacArrestReport", resourceCulture);
            }
        }
        
        public static string CardiacMIIncompleteLegend {
            get {
                return ResourceManager.GetString("CardiacMIIncompleteLegend", resourceCulture);
            }
        }
        
        public static string CardiacMIReport {
            get {
                return ResourceManager.GetString("CardiacMIReport", resourceCulture);
            }
        }
        
        public static string CardiacSurvivalVsResponseTimeReport {
            get {
                return ResourceManager.GetString("CardiacSurvivalVsResponseTimeReport", resourceCulture);
            }
        }
        
        public static string CaridacEtiology {
            get {
                return ResourceManager.GetString("CaridacEtiology", resourceCulture);
            }
        }
        
        public static string CaseCount {
            get {
                return ResourceManager.GetString("CaseCount", resourceCulture);
            }
        }
        
        public static string CaseListReport {
            get {
                return ResourceManager.GetString("CaseListReport", resourceCulture);
            }
        }
        
        public static string CaseReport {
            get {
                return ResourceManager.GetString("CaseReport", resourceCulture);
            }
        }
        
        public static string CaseStart {
            get {
                return ResourceManager.GetString("CaseStart", resourceCulture);
            }
        }
        
        public static string CaseSummary {
            get {
                return ResourceManager.GetString("CaseSummary", resourceCulture);
            }
        }
        
        public static string CasesWithIncompleteData {
            get {
                return ResourceManager.GetString("CasesWithIncompleteData", resourceCulture);
            }
        }
        
        public static string CommentsLabel {
            get {
                return ResourceManager.GetString("CommentsLabel", resourceCulture);
            }
        }
        
        public static string ComponentName {
            get {
                return ResourceManager.GetString("ComponentName", resourceCulture);
            }
        }
        
        public static string CompressionDepth {
            get {
                return ResourceManager.GetString("CompressionDepth", resourceCulture);
            }
        }
        
        public static string CompressionDepthHdr {
            get {
                return ResourceManager.GetString("CompressionDepthHdr", resourceCulture);
            }
        }
        
        public static string CompressionRate {
            get {
                return ResourceManager.GetString("CompressionRate", resourceCulture);
            }
        }
        
        public static string CompressionRateHdr {
            get {
                return ResourceManager.GetString("CompressionRateHdr", resourceCulture);
            }
        }
        
        public static string CompressionsPerMin {
            get {
                return ResourceManager.GetString("CompressionsPerMin", resourceCulture);
            }
        }
        
        public static string CompressionsPerMinHdr {
            get {
                return ResourceManager.GetString("CompressionsPerMinHdr", resourceCulture);
            }
        }
        
        public static string CompressionsRatio {
            get {
                return ResourceManager.GetString("CompressionsRatio", resourceCulture);
            }
        }
        
        public static string CompressionsRatioHdr {
            get {
                return ResourceManager.GetString("CompressionsRatioHdr", resourceCulture);
            }
        }
        
        public static string ConfirmedArrest {
            get {
                return ResourceManager.GetString("ConfirmedArrest", resourceCulture);
            }
        }
        
        public static string ConfirmedArrestLabel {
            get {
                return ResourceManager.GetString("ConfirmedArrestLabel", resourceCulture);
            }
        }
        
        public static string ConfirmedCardiacArrests {
            get {
                return ResourceManager.GetString("ConfirmedCardiacArrests", resourceCulture);
            }
        }
        
        public static string ConfirmedMILabel {
            get {
                return ResourceManager.GetString("ConfirmedMILabel", resourceCulture);
            }
        }
        
        public static string ContinuousComplete {
            get {
                return ResourceManager.GetString("ContinuousComplete", resourceCulture);
            }
        }
        
        public static string ContinuousSummary {
            get {
                return ResourceManager.GetString("ContinuousSummary", resourceCulture);
            }
        }
        
        public static string CPCHospitalLabel {
            get {
                return ResourceManager.GetString("CPCHospitalLabel", resourceCulture);
            }
        }
        
        public static string CPCLabel {
            get {
                return ResourceManager.GetString("CPCLabel", resourceCulture);
            }
        }
        
        public static string CPREditedHdr {
            get {
                return ResourceManager.GetString("CPREditedHdr", resourceCulture);
            }
        }
        
        public static string CPRRatio {
            get {
                return ResourceManager.GetString("CPRRatio", resourceCulture);
            }
        }
        
        public static string CPRRatioHdr {
            get {
                return ResourceManager.GetString("CPRRatioHdr", resourceCulture);
            }
        }
        
        public static string CprReportMinuteHeader {
            get {
                return ResourceManager.GetString("CprReportMinuteHeader", resourceCulture);
            }
        }
        
        public static string CprReportPeriodHeader {
            get {
                return ResourceManager.GetString("CprReportPeriodHeader", resourceCulture);
            }
        }
        
        public static string CPRSummarSelectionCriteriaDontMeetNote {
            get {
                return ResourceManager.GetString("CPRSummarSelectionCriteriaDontMeetNote", resourceCulture);
            }
        }
        
        public static string CPRSummarSelectionCriteriaMeetNote {
            get {
                return ResourceManager.GetString("CPRSummarSelectionCriteriaMeetNote", resourceCulture);
            }
        }
        
        public static string CPRSummaryLabel {
            get {
                return ResourceManager.GetString("CPRSummaryLabel", resourceCulture);
            }
        }
        
        public static string CPRSummaryReport {
            get {
                return ResourceManager.GetString("CPRSummaryReport", resourceCulture);
            }
        }
        
        public static string CPRSummarySelectionCriteria {
            get {
                return ResourceManager.GetString("CPRSummarySelectionCriteria", resourceCulture);
            }
        }
        
        public static string CumulativeOnTimeLabel {
            get {
                return ResourceManager.GetString("CumulativeOnTimeLabel", resourceCulture);
            }
        }
        
        public static string CumulativeShocksLabel {
            get {
                return ResourceManager.GetString("CumulativeShocksLabel", resourceCulture);
            }
        }
        
        public static string CurrentScreenPreviewWindowCaption {
            get {
                return ResourceManager.GetString("CurrentScreenPreviewWindowCaption", resourceCulture);
            }
        }
        
        public static string DatabaseNameLabel {
            get {
                return ResourceManager.GetString("DatabaseNameLabel", resourceCulture);
            }
        }
        
        public static string DateOfBirthLabel {
            get {
                return ResourceManager.GetString("DateOfBirthLabel", resourceCulture);
            }
        }
        
        public static string DateOfCollapseLabel {
            get {
                return ResourceManager.GetString("DateOfCollapseLabel", resourceCulture);
            }
        }
        
        public static string DateOfDeathLabel {
            get {
                return ResourceManager.GetString("DateOfDeathLabel", resourceCulture);
            }
        }
        
        public static string DateOfInterventionLabel {
            get {
                return ResourceManager.GetString("DateOfInterventionLabel", resourceCulture);
            }
        }
        
        public static string DateOfOnsetLabel {
            get {
                return ResourceManager.GetString("DateOfOnsetLabel", resourceCulture);
            }
        }
        
        public static string DepartSceneTimeLabel {
            get {
                return ResourceManager.GetString("DepartSceneTimeLabel", resourceCulture);
            }
        }
        
        public static string DepthUnitsCm {
            get {
                return ResourceManager.GetString("DepthUnitsCm", resourceCulture);
            }
        }
        
        public static string DepthUnitsInches {
            get {
                return ResourceManager.GetString("DepthUnitsInches", resourceCulture);
            }
        }
        
        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        public static string Device {
            get {
                return ResourceManager.GetString("Device", resourceCulture);
            }
        }
        
        public static string DeviceConfiguration {
            get {
                return ResourceManager.GetString("DeviceConfiguration", resourceCulture);
            }
        }
        
        public static string DeviceId {
            get {
                return ResourceManager.GetString("DeviceId", resourceCulture);
            }
        }
        
        public static string DeviceSerialNumber {
            get {
                return ResourceManager.GetString("DeviceSerialNumber", resourceCulture);
            }
        }
        
        public static string DeviceTemperatureLabel {
            get {
                return ResourceManager.GetString("DeviceTemperatureLabel", resourceCulture);
            }
        }
        
        public static string DeviceType {
            get {
                return ResourceManager.GetString("DeviceType", resourceCulture);
            }
        }
        
        public static string DiagnosticLogLabel {
            get {
                return ResourceManager.GetString("DiagnosticLogLabel", resourceCulture);
            }
        }
        
        public static string Difference {
            get {
                return ResourceManager.GetString("Difference", resourceCulture);
            }
        }
        
        public static string DischargeCounterLabel {
            get {
                return ResourceManager.GetString("DischargeCounterLabel", resourceCulture);
            }
        }
        
        public static string DischargedAlive {
            get {
                return ResourceManager.GetString("DischargedAlive", resourceCulture);
            }
        }
        
        public static string DispatchTimeLabel {
            get {
                return ResourceManager.GetString("DispatchTimeLabel", resourceCulture);
            }
        }
        
        public static string Disposition {
            get {
                return ResourceManager.GetString("Disposition", resourceCulture);
            }
        }
        
        public static string Distribution {
            get {
                return ResourceManager.GetString("Distribution", resourceCulture);
            }
        }
        
        public static string EffortsCeased {
            get {
                return ResourceManager.GetString("EffortsCeased", resourceCulture);
            }
        }
        
        public static string ElapsedTime {
            get {
                return ResourceManager.GetString("ElapsedTime", resourceCulture);
            }
        }
        
        public static string EndOfReport {
            get {
                return ResourceManager.GetString("EndOfReport", resourceCulture);
            }
        }
        
        public static string EtCO2 {
            get {
                return ResourceManager.GetString("EtCO2", resourceCulture);
            }
        }
        
        public static string Etiology {
            get {
                return ResourceManager.GetString("Etiology", resourceCulture);
            }
        }
        
        public static string EventLogReport {
            get {
                return ResourceManager.GetString("EventLogReport", resourceCulture);
            }
        }
        
        public static string ExpiredInED {
            get {
                return ResourceManager.GetString("ExpiredInED", resourceCulture);
            }
        }
        
        public static string ExpiredInField {
            get {
                return ResourceManager.GetString("ExpiredInField", resourceCulture);
            }
        }
        
        public static string ExpiredInHospital {
            get {
                return ResourceManager.GetString("ExpiredInHospital", resourceCulture);
            }
        }
        
        public static string ExpiredWithinOneYear {
            get {
                return ResourceManager.GetString("ExpiredWithinOneYear", resourceCulture);
            }
        }
        
        public static string FirstNameLabel {
            get {
                return ResourceManager.GetString("FirstNameLabel", resourceCulture);
            }
        }
        
        public static string FrequencyLabel {
            get {
                return ResourceManager.GetString("FrequencyLabel", resourceCulture);
            }
        }
        
        public static string FullRecoilCompr {
            get {
                return ResourceManager.GetString("FullRecoilCompr", resourceCulture);
            }
        }
        
        public static string FullRecoilComprHdr {
            get {
                return ResourceManager.GetString("FullRecoilComprHdr", resourceCulture);
            }
        }
        
        public static string GoodCompr {
            get {
                return ResourceManager.GetString("GoodCompr", resourceCulture);
            }
        }
        
        public static string GoodComprHdr {
            get {
                return ResourceManager.GetString("GoodComprHdr", resourceCulture);
            }
        }
        
        public static string IncidentDate {
            get {
                return ResourceManager.GetString("IncidentDate", resourceCulture);
            }
        }
        
        public static string IncidentId {
            get {
                return ResourceManager.GetString("IncidentId", resourceCulture);
            }
        }
        
        public static string IncompleteData {
            get {
                return ResourceManager.GetString("IncompleteData", resourceCulture);
            }
        }
        
        public static string IncompleteLegend {
            get {
                return ResourceManager.GetString("IncompleteLegend", resourceCulture);
            }
        }
        
        public static string InitialRhythm {
            get {
                return ResourceManager.GetString("InitialRhythm", resourceCulture);
            }
        }
        
        public static string InsideFacilityLabel {
            get {
                return ResourceManager.GetString("InsideFacilityLabel", resourceCulture);
            }
        }
        
        public static string InTargetDepthCompr {
            get {
                return ResourceManager.GetString("InTargetDepthCompr", resourceCulture);
            }
        }
        
        public static string InTargetDepthComprHdr {
            get {
                return ResourceManager.GetString("InTargetDepthComprHdr", resourceCulture);
            }
        }
        
        public static string InterventionLabel {
            get {
                return ResourceManager.GetString("InterventionLabel", resourceCulture);
            }
        }
        
        public static string LabelOf {
            get {
                return ResourceManager.GetString("LabelOf", resourceCulture);
            }
        }
        
        public static string LastNameLabel {
            get {
                return ResourceManager.GetString("LastNameLabel", resourceCulture);
            }
        }
        
        public static string ListOfCases {
            get {
                return ResourceManager.GetString("ListOfCases", resourceCulture);
            }
        }
        
        public static string LongestPauseHdr {
            get {
                return ResourceManager.GetString("LongestPauseHdr", resourceCulture);
            }
        }
        
        public static string MajorFaultLog {
            get {
                return ResourceManager.GetString("MajorFaultLog", resourceCulture);
            }
        }
        
        public static string MaxResponseTime {
            get {
                return ResourceManager.GetString("MaxResponseTime", resourceCulture);
            }
        }
        
        public static string MedianResponseTime {
            get {
                return ResourceManager.GetString("MedianResponseTime", resourceCulture);
            }
        }
        
        public static string MiddleNameLabel {
            get {
                return ResourceManager.GetString("MiddleNameLabel", resourceCulture);
            }
        }
        
        public static string MinorFaultLog {
            get {
                return ResourceManager.GetString("MinorFaultLog", resourceCulture);
            }
        }
        
        public static string MinResponseTime {
            get {
                return ResourceManager.GetString("MinResponseTime", resourceCulture);
            }
        }
        
        public static string MinuteDevisor {
            get {
                return ResourceManager.GetString("MinuteDevisor", resourceCulture);
            }
        }
        
        public static string Minutes {
            get {
                return ResourceManager.GetString("Minutes", resourceCulture);
            }
        }
        
        public static string MyocardInfarctionInfoLabel {
            get {
                return ResourceManager.GetString("MyocardInfarctionInfoLabel", resourceCulture);
            }
        }
        
        public static string NameLabel {
            get {
                return ResourceManager.GetString("NameLabel", resourceCulture);
            }
        }
        
        public static string NeedAssisCaseCount {
            get {
                return ResourceManager.GetString("NeedAssisCaseCount", resourceCulture);
            }
        }
        
        public static string NeverAchievedROSC {
            get {
                return ResourceManager.GetString("NeverAchievedROSC", resourceCulture);
            }
        }
        
        public static string NinethPercenileGoal {
            get {
                return ResourceManager.GetString("NinethPercenileGoal", resourceCulture);
            }
        }
        
        public static string NinethResponseTime {
            get {
                return ResourceManager.GetString("NinethResponseTime", resourceCulture);
            }
        }
        
        public static string NoBystanderCPR {
            get {
                return ResourceManager.GetString("NoBystanderCPR", resourceCulture);
            }
        }
        
        public static string NoDataForTimeInterval {
            get {
                return ResourceManager.GetString("NoDataForTimeInterval", resourceCulture);
            }
        }
        
        public static string NoInterventionLabel {
            get {
                return ResourceManager.GetString("NoInterventionLabel", resourceCulture);
            }
        }
        
        public static string NonCaridacEtiology {
            get {
                return ResourceManager.GetString("NonCaridacEtiology", resourceCulture);
            }
        }
        
        public static string NoSTElevationLabel {
            get {
                return ResourceManager.GetString("NoSTElevationLabel", resourceCulture);
            }
        }
        
        public static string NotAdmittedLabel {
            get {
                return ResourceManager.GetString("NotAdmittedLabel", resourceCulture);
            }
        }
        
        public static string Notes {
            get {
                return ResourceManager.GetString("Notes", resourceCulture);
            }
        }
        
        public static string NotTransported {
            get {
                return ResourceManager.GetString("NotTransported", resourceCulture);
            }
        }
        
        public static string NumberOfCardiacArrests {
            get {
                return ResourceManager.GetString("NumberOfCardiacArrests", resourceCulture);
            }
        }
        
        public static string NumberOfCasesLabel {
            get {
                return ResourceManager.GetString("NumberOfCasesLabel", resourceCulture);
            }
        }
        
        public static string NumberOfMICasesLabel {
            get {
                return ResourceManager.GetString("NumberOfMICasesLabel", resourceCulture);
            }
        }
        
        public static string NumberOfShocksHdr {
            get {
                return ResourceManager.GetString("NumberOfShocksHdr", resourceCulture);
            }
        }
        
        public static string OPCHospitalLabel {
            get {
                return ResourceManager.GetString("OPCHospitalLabel", resourceCulture);
            }
        }
        
        public static string OPCLabel {
            get {
                return ResourceManager.GetString("OPCLabel", resourceCulture);
            }
        }
        
        public static string OtherCardiacEtiologyLabel {
            get {
                return ResourceManager.GetString("OtherCardiacEtiologyLabel", resourceCulture);
            }
        }
        
        public static string OtherInitialRhythm {
            get {
                return ResourceManager.GetString("OtherInitialRhythm", resourceCulture);
            }
        }
        
        public static string OtherInterventionLabel {
            get {
                return ResourceManager.GetString("OtherInterventionLabel", resourceCulture);
            }
        }
        
        public static string Outcome {
            get {
                return ResourceManager.GetString("Outcome", resourceCulture);
            }
        }
        
        public static string PageLabel {
            get {
                return ResourceManager.GetString("PageLabel", resourceCulture);
            }
        }
        
        public static string PageXofY {
            get {
                return ResourceManager.GetString("PageXofY", resourceCulture);
            }
        }
        
        public static string PatientAgeLabel {
            get {
                return ResourceManager.GetString("PatientAgeLabel", resourceCulture);
            }
        }
        
        public static string PatientId {
            get {
                return ResourceManager.GetString("PatientId", resourceCulture);
            }
        }
        
        public static string PatientLabel {
            get {
                return ResourceManager.GetString("PatientLabel", resourceCulture);
            }
        }
        
        public static string PatientName {
            get {
                return ResourceManager.GetString("PatientName", resourceCulture);
            }
        }
        
        public static string PatientSummary {
            get {
                return ResourceManager.GetString("PatientSummary", resourceCulture);
            }
        }
        
        public static string PersonalInfoLabel {
            get {
                return ResourceManager.GetString("PersonalInfoLabel", resourceCulture);
            }
        }
        
        public static string PhoneLabel {
            get {
                return ResourceManager.GetString("PhoneLabel", resourceCulture);
            }
        }
        
        public static string PopulationServed {
            get {
                return ResourceManager.GetString("PopulationServed", resourceCulture);
            }
        }
        
        public static string PowerOn {
            get {
                return ResourceManager.GetString("PowerOn", resourceCulture);
            }
        }
        
        public static string PowerVoltageLabel {
            get {
                return ResourceManager.GetString("PowerVoltageLabel", resourceCulture);
            }
        }
        
        public static string PrinterSelectionCopiesNumber {
            get {
                return ResourceManager.GetString("PrinterSelectionCopiesNumber", resourceCulture);
            }
        }
        
        public static string PrinterSelectionNotNumberSymbolEntered {
            get {
                return ResourceManager.GetString("PrinterSelectionNotNumberSymbolEntered", resourceCulture);
            }
        }
        
        public static string PrinterSelectionPrinter {
            get {
                return ResourceManager.GetString("PrinterSelectionPrinter", resourceCulture);
            }
        }
        
        public static string PrinterSelectionProperties {
            get {
                return ResourceManager.GetString("PrinterSelectionProperties", resourceCulture);
            }
        }
        
        public static string PrintFailed {
            get {
                return ResourceManager.GetString("PrintFailed", resourceCulture);
            }
        }
        
        public static string PromptedCompressionsRatio {
            get {
                return ResourceManager.GetString("PromptedCompressionsRatio", resourceCulture);
            }
        }
        
        public static string PromptedCompressionsRatioHdr {
            get {
                return ResourceManager.GetString("PromptedCompressionsRatioHdr", resourceCulture);
            }
        }
        
        public static string PromptedCPRRatio {
            get {
                return ResourceManager.GetString("PromptedCPRRatio", resourceCulture);
            }
        }
        
        public static string PromptedCPRRatioHdr {
            get {
                return ResourceManager.GetString("PromptedCPRRatioHdr", resourceCulture);
            }
        }
        
        public static string PromptedCPRTimeDevisor {
            get {
                return ResourceManager.GetString("PromptedCPRTimeDevisor", resourceCulture);
            }
        }
        
        public static string Provider {
            get {
                return ResourceManager.GetString("Provider", resourceCulture);
            }
        }
        
        public static string QualityOfLifeLabel {
            get {
                return ResourceManager.GetString("QualityOfLifeLabel", resourceCulture);
            }
        }
        
        public static string Race {
            get {
                return ResourceManager.GetString("Race", resourceCulture);
            }
        }
        
        public static string ReadyLabel {
            get {
                return ResourceManager.GetString("ReadyLabel", resourceCulture);
            }
        }
        
        public static string RealTime {
            get {
                return ResourceManager.GetString("RealTime", resourceCulture);
            }
        }
        
        public static string Report {
            get {
                return ResourceManager.GetString("Report", resourceCulture);
            }
        }
        
        public static string ReportHeaderLabelEcgFilter {
            get {
                return ResourceManager.GetString("ReportHeaderLabelEcgFilter", resourceCulture);
            }
        }
        
        public static string ReportsViewerCopyTooltip {
            get {
                return ResourceManager.GetString("ReportsViewerCopyTooltip", resourceCulture);
            }
        }
        
        public static string ReportsViewerNegativePageNumberEntered {
            get {
                return ResourceManager.GetString("ReportsViewerNegativePageNumberEntered", resourceCulture);
            }
        }
        
        public static string ReportsViewerOriginalSizeTooltip {
            get {
                return ResourceManager.GetString("ReportsViewerOriginalSizeTooltip", resourceCulture);
            }
        }
        
        public static string ReportsViewerPageHeightTooltip {
            get {
                return ResourceManager.GetString("ReportsViewerPageHeightTooltip", resourceCulture);
            }
        }
        
        public static string ReportsViewerPageNumberExceeded {
            get {
                return ResourceManager.GetString("ReportsViewerPageNumberExceeded", resourceCulture);
            }
        }
        
        public static string ReportsViewerPageWidthTooltip {
            get {
                return ResourceManager.GetString("ReportsViewerPageWidthTooltip", resourceCulture);
            }
        }
        
        public static string ReportsViewerPrintTooltip {
            get {
                return ResourceManager.GetString("ReportsViewerPrintTooltip", resourceCulture);
            }
        }
        
        public static string ReportsViewerReportsLabel {
            get {
                return ResourceManager.GetString("ReportsViewerReportsLabel", resourceCulture);
            }
        }
        
        public static string ReportsViewerTwoPagesTooltip {
            get {
                return ResourceManager.GetString("ReportsViewerTwoPagesTooltip", resourceCulture);
            }
        }
        
        public static string ReportsViewerZoomInTooltip {
            get {
                return ResourceManager.GetString("ReportsViewerZoomInTooltip", resourceCulture);
            }
        }
        
        public static string ReportsViewerZoomOutTooltip {
            get {
                return ResourceManager.GetString("ReportsViewerZoomOutTooltip", resourceCulture);
            }
        }
        
        public static string ReportViewerGoToNexPage {
            get {
                return ResourceManager.GetString("ReportViewerGoToNexPage", resourceCulture);
            }
        }
        
        public static string ReportViewerGoToPrevPage {
            get {
                return ResourceManager.GetString("ReportViewerGoToPrevPage", resourceCulture);
            }
        }
        
        public static string ResponderLabel {
            get {
                return ResourceManager.GetString("ResponderLabel", resourceCulture);
            }
        }
        
        public static string RespondersCount {
            get {
                return ResourceManager.GetString("RespondersCount", resourceCulture);
            }
        }
        
        public static string RespondersLabel {
            get {
                return ResourceManager.GetString("RespondersLabel", resourceCulture);
            }
        }
        
        public static string ResponderType {
            get {
                return ResourceManager.GetString("ResponderType", resourceCulture);
            }
        }
        
        public static string ResponseCount {
            get {
                return ResourceManager.GetString("ResponseCount", resourceCulture);
            }
        }
        
        public static string ResponseLabel {
            get {
                return ResourceManager.GetString("ResponseLabel", resourceCulture);
            }
        }
        
        public static string ResponseSummary {
            get {
                return ResourceManager.GetString("ResponseSummary", resourceCulture);
            }
        }
        
        public static string ResponseVehicleId {
            get {
                return ResourceManager.GetString("ResponseVehicleId", resourceCulture);
            }
        }
        
        public static string ResuscitationAttemptedLabel {
            get {
                return ResourceManager.GetString("ResuscitationAttemptedLabel", resourceCulture);
            }
        }
        
        public static string ResuscitationsAttempted {
            get {
                return ResourceManager.GetString("ResuscitationsAttempted", resourceCulture);
            }
        }
        
        public static string ResuscitationsNotAttempted {
            get {
                return ResourceManager.GetString("ResuscitationsNotAttempted", resourceCulture);
            }
        }
        
        public static string ROSC {
            get {
                return ResourceManager.GetString("ROSC", resourceCulture);
            }
        }
        
        public static string SelectedCaseCount {
            get {
                return ResourceManager.GetString("SelectedCaseCount", resourceCulture);
            }
        }
        
        public static string SelectionCriteria {
            get {
                return ResourceManager.GetString("SelectionCriteria", resourceCulture);
            }
        }
        
        public static string Sex {
            get {
                return ResourceManager.GetString("Sex", resourceCulture);
            }
        }
        
        public static string SoftwareVersion {
            get {
                return ResourceManager.GetString("SoftwareVersion", resourceCulture);
            }
        }
        
        public static string SpeedSize {
            get {
                return ResourceManager.GetString("SpeedSize", resourceCulture);
            }
        }
        
        public static string SSIDLabel {
            get {
                return ResourceManager.GetString("SSIDLabel", resourceCulture);
            }
        }
        
        public static string StatisticalParameters {
            get {
                return ResourceManager.GetString("StatisticalParameters", resourceCulture);
            }
        }
        
        public static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        public static string StatusAtDispatchLabel {
            get {
                return ResourceManager.GetString("StatusAtDispatchLabel", resourceCulture);
            }
        }
        
        public static string StatusPrintCurrentView {
            get {
                return ResourceManager.GetString("StatusPrintCurrentView", resourceCulture);
            }
        }
        
        public static string STElevationLabel {
            get {
                return ResourceManager.GetString("STElevationLabel", resourceCulture);
            }
        }
        
        public static string SurvivalLabel {
            get {
                return ResourceManager.GetString("SurvivalLabel", resourceCulture);
            }
        }
        
        public static string SurvivalRateLabel {
            get {
                return ResourceManager.GetString("SurvivalRateLabel", resourceCulture);
            }
        }
        
        public static string SurvivingNumberLabel {
            get {
                return ResourceManager.GetString("SurvivingNumberLabel", resourceCulture);
            }
        }
        
        public static string TeamArrivalLabel {
            get {
                return ResourceManager.GetString("TeamArrivalLabel", resourceCulture);
            }
        }
        
        public static string TestHistoryLog {
            get {
                return ResourceManager.GetString("TestHistoryLog", resourceCulture);
            }
        }
        
        public static string TestLogReport {
            get {
                return ResourceManager.GetString("TestLogReport", resourceCulture);
            }
        }
        
        public static string TimeOfCollapseLabel {
            get {
                return ResourceManager.GetString("TimeOfCollapseLabel", resourceCulture);
            }
        }
        
        public static string TimeOfDeathLabel {
            get {
                return ResourceManager.GetString("TimeOfDeathLabel", resourceCulture);
            }
        }
        
        public static string TimeOfInterventionLabel {
            get {
                return ResourceManager.GetString("TimeOfInterventionLabel", resourceCulture);
            }
        }
        
        public static string TimeOfOnsetLabel {
            get {
                return ResourceManager.GetString("TimeOfOnsetLabel", resourceCulture);
            }
        }
        
        public static string TimesHaveBeenAdjusted {
            get {
                return ResourceManager.GetString("TimesHaveBeenAdjusted", resourceCulture);
            }
        }
        
        public static string TimesHaveBeenAdjustedByTheSystem {
            get {
                return ResourceManager.GetString("TimesHaveBeenAdjustedByTheSystem", resourceCulture);
            }
        }
        
        public static string TimesHaveBeenAdjustedByTheUser {
            get {
                return ResourceManager.GetString("TimesHaveBeenAdjustedByTheUser", resourceCulture);
            }
        }
        
        public static string Total {
            get {
                return ResourceManager.GetString("Total", resourceCulture);
            }
        }
        
        public static string TotalAnalysesLabel {
            get {
                return ResourceManager.GetString("TotalAnalysesLabel", resourceCulture);
            }
        }
        
        public static string TotalCases {
            get {
                return ResourceManager.GetString("TotalCases", resourceCulture);
            }
        }
        
        public static string TotalShocksLabel {
            get {
                return ResourceManager.GetString("TotalShocksLabel", resourceCulture);
            }
        }
        
        public static string TotalTimeDevisor {
            get {
                return ResourceManager.GetString("TotalTimeDevisor", resourceCulture);
            }
        }
        
        public static string TotalTimePacedLabel {
            get {
                return ResourceManager.GetString("TotalTimePacedLabel", resourceCulture);
            }
        }
        
        public static string TotalTwelveLeadsLabel {
            get {
                return ResourceManager.GetString("TotalTwelveLeadsLabel", resourceCulture);
            }
        }
        
        public static string Transport {
            get {
                return ResourceManager.GetString("Transport", resourceCulture);
            }
        }
        
        public static string TransportedToICU {
            get {
                return ResourceManager.GetString("TransportedToICU", resourceCulture);
            }
        }
        
        public static string TransportVehicleLabel {
            get {
                return ResourceManager.GetString("TransportVehicleLabel", resourceCulture);
            }
        }
        
        public static string TreatedAsMILabel {
            get {
                return ResourceManager.GetString("TreatedAsMILabel", resourceCulture);
            }
        }
        
        public static string TrendSummary {
            get {
                return ResourceManager.GetString("TrendSummary", resourceCulture);
            }
        }
        
        public static string TrueCPRContinuous {
            get {
                return ResourceManager.GetString("TrueCPRContinuous", resourceCulture);
            }
        }
        
        public static string TrueCPRSummary {
            get {
                return ResourceManager.GetString("TrueCPRSummary", resourceCulture);
            }
        }
        
        public static string VehicleDispatchToArriveScene {
            get {
                return ResourceManager.GetString("VehicleDispatchToArriveScene", resourceCulture);
            }
        }
        
        public static string VehicleDispatchToTeamArrival {
            get {
                return ResourceManager.GetString("VehicleDispatchToTeamArrival", resourceCulture);
            }
        }
        
        public static string VehicleId {
            get {
                return ResourceManager.GetString("VehicleId", resourceCulture);
            }
        }
        
        public static string VentilationRate {
            get {
                return ResourceManager.GetString("VentilationRate", resourceCulture);
            }
        }
        
        public static string VentilationRateHdr {
            get {
                return ResourceManager.GetString("VentilationRateHdr", resourceCulture);
            }
        }
        
        public static string VentilationsPerMin {
            get {
                return ResourceManager.GetString("VentilationsPerMin", resourceCulture);
            }
        }
        
        public static string VentilationsPerMinHdr {
            get {
                return ResourceManager.GetString("VentilationsPerMinHdr", resourceCulture);
            }
        }
    }
}
