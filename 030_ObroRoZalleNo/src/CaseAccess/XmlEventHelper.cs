/*
 * Translates between the program's event and vital enums and the short names and categories stored
 * in case XML. Two hand-written tables are involved: one maps each EventType to an
 * EventXmlTemplate holding a name and an EventXmlCategory, and the other maps each vital
 * EventValue to a VitalXmlTemplate holding a name. The static constructor builds those tables
 * once, then derives name-to-enum reverse maps from them, and all four stay in static properties
 * shared by every call. Writing goes through the ToXmlString overloads, which throw
 * CaseXmlException for an enum value with no entry. Reading goes through ToDataModelEventType and
 * ToDataModelVitalType, which fall back to an unknown member, while GetXmlCategory reports Unknown
 * rather than throwing.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ObroRo.ZalleNo.CaseAccess.Events;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;
using ObroRo.CSS.ToolBox.Collections;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ZalleNo.CaseAccess
{
    /// <summary>
    /// Holds no instance state: every member is static, and the methods are extension methods on
    /// string, EventType and EventValue, so callers write eventType.ToXmlString() or
    /// name.ToDataModelEventType(). The tables live in static properties filled by the static
    /// constructor. The first touch of any member therefore pays for building all four
    /// dictionaries, and every later call reads those same instances.
    /// </summary>
    internal static class XmlEventHelper
    {
        /// <summary>
        /// Builds and returns a new dictionary on each call, and the static constructor calls it
        /// once and keeps the result in EventTemplates. Each entry pairs a stored name with a
        /// category, and GetXmlCategory returns that category as given, so read it from the entry
        /// rather than from the name. For example, eSYSALIOMetronomeOn is CPRState while
        /// eSYSALIOMetronomeOff is GenericDeviceEvent. The temperature high alarms sit in
        /// AlarmHighIP while the temperature low alarms sit in AlarmLowTemperature. Entry order has
        /// no effect on lookups, because both maps are keyed dictionaries, so a new entry can go
        /// anywhere in the list.
        /// </summary>
        private static IDictionary<EventType, EventXmlTemplate> CreateEventTemplates()
        {
            // The collection initializer calls Add for each entry, so listing the same EventType
            // twice throws ArgumentException rather than overwriting the first entry. The name
            // strings are the text stored in case files. Renaming one makes files already written
            // with the old name read back as eUnknown. The name need not match the enum member:
            // eSYSALIOReadVitals is written as "Vitals" and eSYSALIOInitialShock as "Shock", so search by
            // enum member when tracing a name. Many types share GenericDeviceEvent, so only the
            // name identifies a type on reading, not the category. A type left out of this table
            // can't be written by ToXmlString, and GetXmlCategory reports it as Unknown.
            return new Dictionary<EventType, EventXmlTemplate>
            {
                {EventType.eIEARpt, new EventXmlTemplate("Rpt", EventXmlCategory.GenericDeviceEvent)},
                {EventType.eSYSALIOInitialRhythm, new EventXmlTemplate("InitialRhythm", EventXmlCategory.GenericDeviceEvent)},
                {EventType.eSYSALIOCheckPt, new EventXmlTemplate("CheckPatient", EventXmlCategory.GenericDeviceEvent)},
                {EventType.eSYSALIOShockAdvised, new EventXmlTemplate("ShockAdvised", EventXmlCategory.GenericDeviceEvent)},
                {EventType.eSYSALIONoShockAdvised, new EventXmlTemplate("NoShockAdvised", EventXmlCategory.GenericDeviceEvent)},
                {EventType.eSYSALIOAnalysisStop, new EventXmlTemplate("AnalysisStopped", EventXmlCategory.GenericDeviceEvent)},
                {
                    EventType.eSYSALIOAnalysisStopLeadsOff,
                    new EventXmlTemplate("AnalysisStoppedLeadsOff", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOAnalysisStopCableOff,
                    new EventXmlTemplate("AnalysisStoppedCableOff", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOAnalysisStopManMode,
                    new EventXmlTemplate("AnalysisStoppedManualMode", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOAnalysisStopTimeOut,
                    new EventXmlTemplate("AnalysisStoppedMotionTimeOut", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOAnalysisStopDevError,
                    new EventXmlTemplate("AnalysisStoppedDeviceError", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOAnalysisStopCmd,
                    new EventXmlTemplate("AnalysisStoppedStopCommand", EventXmlCategory.GenericDeviceEvent)
                },
                {EventType.eSYSALIOMotion, new EventXmlTemplate("Motion", EventXmlCategory.GenericDeviceEvent)},
                {EventType.eSYSALIOApnea, new EventXmlTemplate("Apnea", EventXmlCategory.GenericDeviceEvent)},
                {
                    EventType.eSYSALIOUnknownDevicePrompt,
                    new EventXmlTemplate("UnknownDevicePrompt", EventXmlCategory.GenericDeviceEvent)
                },
                {EventType.eSYSALIOPushAnalyze, new EventXmlTemplate("PushAnalyze", EventXmlCategory.GenericDeviceEvent)},
                {
                    EventType.eSYSALIOConnectElectrodesPrompt,
                    new EventXmlTemplate("ConnectElectrodesPrompt", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOReplaceBatteryPrompt,
                    new EventXmlTemplate("ReplaceBatteryPrompt", EventXmlCategory.GenericDeviceEvent)
                },
                {EventType.eSYSALIOStandClear, new EventXmlTemplate("StandClear", EventXmlCategory.GenericDeviceEvent)},
                {
                    EventType.eSYSALIOPushToShock,
                    new EventXmlTemplate("PushToShock", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOCheckForPulse,
                    new EventXmlTemplate("CheckForPulse", EventXmlCategory.GenericDeviceEvent)
                },
                {EventType.eSYSALIOIfNoPulse, new EventXmlTemplate("IfNoPulse", EventXmlCategory.GenericDeviceEvent)},
                {
                    EventType.eSYSALIOLowBatteryPrompt,
                    new EventXmlTemplate("LowBatteryPrompt", EventXmlCategory.GenericDeviceEvent)
                },
                {EventType.eSYSALIOReadVitals, new EventXmlTemplate("Vitals", EventXmlCategory.GenericDeviceEvent)},
                {EventType.ePCONIBPStart, new EventXmlTemplate("NIBP", EventXmlCategory.GenericDeviceEvent)},
                {EventType.eSYSALIOTrendStart, new EventXmlTemplate("StartTrendData", EventXmlCategory.GenericDeviceEvent)},
                {
                    EventType.eSYSALIOBatteryReplaced,
                    new EventXmlTemplate("BatteryReplaced", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOBatteryRemoved,
                    new EventXmlTemplate("BatteryRemoved", EventXmlCategory.GenericDeviceEvent)
                },
                {EventType.eSYSALIOPwrOff, new EventXmlTemplate("PowerOff", EventXmlCategory.GenericDeviceEvent)},
                {EventType.eSYSALIOPwrOn, new EventXmlTemplate("PowerOn", EventXmlCategory.GenericDeviceEvent)},
                {
                    EventType.eSYSALIOExtPwrStatusChanged,
                    new EventXmlTemplate("ExternalPowerStatusChanged", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOChargeButtonPressed,
                    new EventXmlTemplate("ChargeButtonPressed", EventXmlCategory.GenericDeviceEvent)
                },
                {EventType.ePCOECG, new EventXmlTemplate("ECGMode", EventXmlCategory.GenericDeviceEvent)},
                {
                    EventType.eSYSALIORecoveryState,
                    new EventXmlTemplate("RecoveryState", EventXmlCategory.GenericDeviceEvent)
                },
                {EventType.eSYSALIOMetronomeOff, new EventXmlTemplate("MetronomeOff", EventXmlCategory.GenericDeviceEvent)},
                {
                    EventType.eSYSALIOInitCPRCancel,
                    new EventXmlTemplate("CancelInitCPRTime", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOPatientConnected,
                    new EventXmlTemplate("PatientConnected", EventXmlCategory.GenericDeviceEvent)
                },
                {EventType.eSYSALIOLeadOff, new EventXmlTemplate("LeadOff", EventXmlCategory.GenericDeviceEvent)},
                {
                    EventType.eSYSALIOChargeRemoved,
                    new EventXmlTemplate("ChargeRemoved", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOChargeComplete,
                    new EventXmlTemplate("ChargeComplete", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOConnectElectrodes,
                    new EventXmlTemplate("ConnectElectrodes", EventXmlCategory.GenericDeviceEvent)
                },
                {EventType.eSYSALIOLowBattery, new EventXmlTemplate("LowBattery", EventXmlCategory.GenericDeviceEvent)},
                {EventType.ePCOCPRPrompt, new EventXmlTemplate("CPRPrompt", EventXmlCategory.GenericDeviceEvent)},
                {
                    EventType.eSYSALIOReplaceBattery,
                    new EventXmlTemplate("ReplaceBattery", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOOutOfMemoryCleared,
                    new EventXmlTemplate("OutOfMemoryCleared", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOOutOfMemoryGeneral,
                    new EventXmlTemplate("OutOfMemoryGeneral", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOOutOfAudioMemory,
                    new EventXmlTemplate("OutOfAudioMemory", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOOutOfEventMemory,
                    new EventXmlTemplate("OutOfEventMemory", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOOutOfECGMemory,
                    new EventXmlTemplate("OutOfECGMemory", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOAdvisoryModeActive,
                    new EventXmlTemplate("AdvisoryMode", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOManualModeActive,
                    new EventXmlTemplate("ManualMode", EventXmlCategory.GenericDeviceEvent)
                },
                {EventType.eSYSALIOServiceMode, new EventXmlTemplate("Service", EventXmlCategory.GenericDeviceEvent)},
                {EventType.eSYSALIOSyncOn, new EventXmlTemplate("SyncOn", EventXmlCategory.GenericDeviceEvent)},
                {EventType.eSYSALIOSyncOff, new EventXmlTemplate("SyncOff", EventXmlCategory.GenericDeviceEvent)},
                {EventType.eSYSALIOAsystole, new EventXmlTemplate("Asystole", EventXmlCategory.GenericDeviceEvent)},
                {EventType.ePCOALrmsOn, new EventXmlTemplate("AlarmsOn", EventXmlCategory.GenericDeviceEvent)},
                {EventType.ePCOALrmsVfVtOn, new EventXmlTemplate("VF-VTAlarmsOn", EventXmlCategory.GenericDeviceEvent)},
                {EventType.ePCOALrmsVfVtOff, new EventXmlTemplate("VF-VTAlarmsOff", EventXmlCategory.GenericDeviceEvent)},
                {
                    EventType.eSYSALIOIntlPacerDetectOn,
                    new EventXmlTemplate("InternalPacerDetectOn", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOIntlPacerDetectOff,
                    new EventXmlTemplate("InternalPacerDetectOff", EventXmlCategory.GenericDeviceEvent)
                },
                {EventType.eSYSALIO5WireOn, new EventXmlTemplate("5WireOn", EventXmlCategory.GenericDeviceEvent)},
                {EventType.eSYSALIO5WireOff, new EventXmlTemplate("5WireOff", EventXmlCategory.GenericDeviceEvent)},
                {EventType.eSYSALIOStopCPRPrompt, new EventXmlTemplate("StopCPRPrompt", EventXmlCategory.GenericDeviceEvent)},
                {
                    EventType.eSYSALIOTransmitCancelled,
                    new EventXmlTemplate("TransmitCancelled", EventXmlCategory.GenericDeviceEvent)
                },
                {EventType.eSYSALIORemoteSyncOn, new EventXmlTemplate("RemoteSyncOn", EventXmlCategory.GenericDeviceEvent)},
                {
                    EventType.eSYSALIORemoteSyncOff,
                    new EventXmlTemplate("RemoteSyncOff", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOQuickSetWideAlrmEnabled,
                    new EventXmlTemplate("QuickSetWideAlarmEnabled", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOQuickSetWideAlrmDisabled,
                    new EventXmlTemplate("QuickSetWideAlarmDisabled", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOQuickSetNarrowAlrmEnabled,
                    new EventXmlTemplate("QuickSetNarrowAlarmEnabled", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOQuickSetNarrowAlrmDisabled,
                    new EventXmlTemplate("QuickSetNarrowAlarmDisabled", EventXmlCategory.GenericDeviceEvent)
                },
                {EventType.ePCOAEDMode, new EventXmlTemplate("AEDMode", EventXmlCategory.GenericDeviceEvent)},
                {EventType.eSYSALIOStartCharging, new EventXmlTemplate("StartCharging", EventXmlCategory.GenericDeviceEvent)},
                {
                    EventType.eSYSALIOChargeNotReached,
                    new EventXmlTemplate("ChargeNotReached", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOCheckPtMsgCleared,
                    new EventXmlTemplate("CheckPatientMsgCleared", EventXmlCategory.GenericDeviceEvent)
                },
                {EventType.eIELDeath, new EventXmlTemplate("TimeOfDeath", EventXmlCategory.GenericCaseEvent)},
                {EventType.eIELROSVTime, new EventXmlTemplate("ROSVTime", EventXmlCategory.GenericCaseEvent)},
                {EventType.eIELCPRAbandonTime, new EventXmlTemplate("CPRAbandonTime", EventXmlCategory.GenericCaseEvent)},
                {EventType.eIELHospDisch, new EventXmlTemplate("DischargedTime", EventXmlCategory.GenericCaseEvent)},
                {EventType.eIELROSCTime, new EventXmlTemplate("ROSCTime", EventXmlCategory.GenericCaseEvent)},
                {
                    EventType.eIELHospDiagnosis,
                    new EventXmlTemplate("HospitalDischargeDiagnosis", EventXmlCategory.GenericCaseEvent)
                },
                {
                    EventType.eIELEDDiagnosis,
                    new EventXmlTemplate("EDDischargeDiagnosis", EventXmlCategory.GenericCaseEvent)
                },
                {EventType.eIELHeartRate, new EventXmlTemplate("HeartRate", EventXmlCategory.GenericCaseEvent)},
                {EventType.eIELOrientation, new EventXmlTemplate("Orientation", EventXmlCategory.GenericCaseEvent)},
                {EventType.eIELPulses, new EventXmlTemplate("Pulse", EventXmlCategory.GenericCaseEvent)},
                {EventType.eIELPupils, new EventXmlTemplate("Pupils", EventXmlCategory.GenericCaseEvent)},
                {EventType.eIELRespRate, new EventXmlTemplate("RespRate", EventXmlCategory.GenericCaseEvent)},
                {
                    EventType.eIELTimeCollapsed,
                    new EventXmlTemplate("TimeOfCollapse", EventXmlCategory.GenericCaseEvent)
                },
                {
                    EventType.eIELTimeSymptoms,
                    new EventXmlTemplate("OnsetOfSymptoms", EventXmlCategory.GenericCaseEvent)
                },
                {EventType.eIELADENOSINE, new EventXmlTemplate("Adenosine", EventXmlCategory.Medication)},
                {EventType.eIELAMINOPHYLLENE, new EventXmlTemplate("Aminophylline", EventXmlCategory.Medication)},
                {EventType.eIELAMRINONE, new EventXmlTemplate("Amrinone", EventXmlCategory.Medication)},
                {EventType.eIELASPIRIN, new EventXmlTemplate("Aspirin", EventXmlCategory.Medication)},
                {EventType.eIELATENOLOL, new EventXmlTemplate("Atenolol", EventXmlCategory.Medication)},
                {EventType.eIELATROPINE, new EventXmlTemplate("Atropine", EventXmlCategory.Medication)},
                {
                    EventType.eIELBRETYLIUMTOSALATE,
                    new EventXmlTemplate("BretyliumTosylate", EventXmlCategory.Medication)
                },
                {
                    EventType.eIELCALCIUMCHLORIDE,
                    new EventXmlTemplate("CalciumChloride", EventXmlCategory.Medication)
                },
                {
                    EventType.eIELCHARCOALACTIVATED,
                    new EventXmlTemplate("CharcoalActivated", EventXmlCategory.Medication)
                },
                {
                    EventType.eIELDEXTROSEWATER,
                    new EventXmlTemplate("DextroseAndWater", EventXmlCategory.Medication)
                },
                {EventType.eIELDIAZEPAM, new EventXmlTemplate("Diazepam", EventXmlCategory.Medication)},
                {EventType.eIELDILTIAZEM, new EventXmlTemplate("Diltiazem", EventXmlCategory.Medication)},
                {EventType.eIELDIGOXIN, new EventXmlTemplate("Digoxin", EventXmlCategory.Medication)},
                {EventType.eIELDOBUTAMINE, new EventXmlTemplate("Dobutamine", EventXmlCategory.Medication)},
                {EventType.eIELDOPAMINE, new EventXmlTemplate("Dopamine", EventXmlCategory.Medication)},
                {EventType.eIelEPHINEPHRINE, new EventXmlTemplate("Norepinephrine", EventXmlCategory.Medication)},
                {EventType.eIELESMOLOL, new EventXmlTemplate("Esmolol", EventXmlCategory.Medication)},
                {EventType.eIELLABETALOL, new EventXmlTemplate("Labetalol", EventXmlCategory.Medication)},
                {EventType.eIELFLUMAZENIL, new EventXmlTemplate("Flumazenil", EventXmlCategory.Medication)},
                {EventType.eIELHEPARIN, new EventXmlTemplate("Heparin", EventXmlCategory.Medication)},
                {EventType.eIELGLUCAGON, new EventXmlTemplate("Glucagon", EventXmlCategory.Medication)},
                {EventType.eIELISOPROTERENOL, new EventXmlTemplate("Isoproteranol", EventXmlCategory.Medication)},
                {EventType.eIELFUROSEMIDE, new EventXmlTemplate("Furosemide", EventXmlCategory.Medication)},
                {EventType.eIELLIDOCAINE, new EventXmlTemplate("Lidocaine", EventXmlCategory.Medication)},
                {EventType.eIELEPINEPHRINE, new EventXmlTemplate("Epinephrine", EventXmlCategory.Medication)},
                {EventType.eIELMETOPROLOL, new EventXmlTemplate("Metoprolol", EventXmlCategory.Medication)},
                {
                    EventType.eIELMAGNESIUMSULPH,
                    new EventXmlTemplate("MagnesiumSulfate", EventXmlCategory.Medication)
                },
                {EventType.eIELMORPHINE, new EventXmlTemplate("Morphine", EventXmlCategory.Medication)},
                {EventType.eIELMANNITOL, new EventXmlTemplate("Mannitol", EventXmlCategory.Medication)},
                {
                    EventType.eIELSODIUMBICARBONATE,
                    new EventXmlTemplate("SodiumBicarbonate", EventXmlCategory.Medication)
                },
                {EventType.eIELNALOXONE, new EventXmlTemplate("Naloxone", EventXmlCategory.Medication)},
                {EventType.eIELNITRO, new EventXmlTemplate("Nitro", EventXmlCategory.Medication)},
                {EventType.eIELOXYGEN, new EventXmlTemplate("Oxygen", EventXmlCategory.Medication)},
                {
                    EventType.eIELTHROMBALYTICAGENTS,
                    new EventXmlTemplate("ThrombolyticAgents", EventXmlCategory.Medication)
                },
                {EventType.eIELNACL, new EventXmlTemplate("NormalSaline", EventXmlCategory.Medication)},
                {EventType.eIELLR, new EventXmlTemplate("LactatedRingers", EventXmlCategory.Medication)},
                {EventType.eIELPROCAINAMIDE, new EventXmlTemplate("Procainamide", EventXmlCategory.Medication)},
                {EventType.eIELPROPANOLOL, new EventXmlTemplate("Propanolol", EventXmlCategory.Medication)},
                {
                    EventType.eIELNTITROPRUSSIDE,
                    new EventXmlTemplate("Nitroprusside", EventXmlCategory.Medication)
                },
                {EventType.eIELSTREPTOKINASE, new EventXmlTemplate("Streptokinase", EventXmlCategory.Medication)},
                {EventType.eIELMIDAZOLAM, new EventXmlTemplate("Midazolam", EventXmlCategory.Medication)},
                {EventType.eIELVERAPAMIL, new EventXmlTemplate("VerapamilHCL", EventXmlCategory.Medication)},
                {EventType.eIELEmsCpr, new EventXmlTemplate("EMSCPR", EventXmlCategory.Procedure)},
                {EventType.eIELCPR, new EventXmlTemplate("CPR", EventXmlCategory.Procedure)},
                {EventType.eIELINTUB, new EventXmlTemplate("Intubation", EventXmlCategory.Procedure)},
                {EventType.eIELCENTRAL, new EventXmlTemplate("CentralLine", EventXmlCategory.Procedure)},
                {EventType.eIELFLUTTER, new EventXmlTemplate("FlutterValve", EventXmlCategory.Procedure)},
                {EventType.eIELCUTDOWN, new EventXmlTemplate("Cutdown", EventXmlCategory.Procedure)},
                {EventType.eIELTSTMY, new EventXmlTemplate("Tracheostomy", EventXmlCategory.Procedure)},
                {EventType.eIELINTRACATH, new EventXmlTemplate("IntraosseousAccess", EventXmlCategory.Procedure)},
                {EventType.eIELCATH, new EventXmlTemplate("ForeignBodyRemoval", EventXmlCategory.Procedure)},
                {EventType.eIELBVM, new EventXmlTemplate("BagOrValveDevice", EventXmlCategory.Procedure)},
                {EventType.eIELIV, new EventXmlTemplate("IVAccess", EventXmlCategory.Procedure)},
                {EventType.eIEAlarmHRHigh, new EventXmlTemplate("AlarmHR-High", EventXmlCategory.AlarmHigh)},
                {EventType.eIEAlarmSPO2High, new EventXmlTemplate("AlarmSPO2-High", EventXmlCategory.AlarmHigh)},
                {EventType.eIEAlarmSPO2PRHigh, new EventXmlTemplate("AlarmSPO2-PR-High", EventXmlCategory.AlarmHigh)},
                {EventType.eIEAlarmNIBPPRHigh, new EventXmlTemplate("AlarmNIBP-PR-High", EventXmlCategory.AlarmHigh)},
                {EventType.eIEAlarmRRHigh, new EventXmlTemplate("AlarmRR-High", EventXmlCategory.AlarmHigh)},
                {EventType.eIEAlarmSHigh, new EventXmlTemplate("AlarmNIBP-S-High", EventXmlCategory.AlarmHigh)},
                {EventType.eIEAlarmDHigh, new EventXmlTemplate("AlarmNIBP-D-High", EventXmlCategory.AlarmHigh)},
                {EventType.eIEAlarmFICO2, new EventXmlTemplate("AlarmFiCO2", EventXmlCategory.AlarmHigh)},
                {EventType.eIEAlarmETCO2High, new EventXmlTemplate("AlarmEtCO2-High", EventXmlCategory.AlarmHigh)},
                {EventType.eIEAlarmHRLow, new EventXmlTemplate("AlarmHR-Low", EventXmlCategory.AlarmLow)},
                {EventType.eIEAlarmSPO2Low, new EventXmlTemplate("AlarmSPO2-Low", EventXmlCategory.AlarmLow)},
                {EventType.eIEAlarmSPO2PRLow, new EventXmlTemplate("AlarmSPO2-PR-Low", EventXmlCategory.AlarmLow)},
                {EventType.eIEAlarmNIBPPRLow, new EventXmlTemplate("AlarmNIBP-PR-Low", EventXmlCategory.AlarmLow)},
                {EventType.eIEAlarmRRLow, new EventXmlTemplate("AlarmRR-Low", EventXmlCategory.AlarmLow)},
                {EventType.eIEAlarmSLow, new EventXmlTemplate("AlarmNIBP-S-Low", EventXmlCategory.AlarmLow)},
                {EventType.eIEAlarmDLow, new EventXmlTemplate("AlarmNIBP-D-Low", EventXmlCategory.AlarmLow)},
                {EventType.eIEAlarmETCO2Low, new EventXmlTemplate("AlarmEtCO2-Low", EventXmlCategory.AlarmLow)},
                {EventType.eIEAlarmIP1High, new EventXmlTemplate("AlarmIP1-S-High", EventXmlCategory.AlarmHighIP)},
                {EventType.eIEAlarmD1High, new EventXmlTemplate("AlarmIP1-D-High", EventXmlCategory.AlarmHighIP)},
                {EventType.eIEAlarmIP2High, new EventXmlTemplate("AlarmIP2-S-High", EventXmlCategory.AlarmHighIP)},
                {EventType.eIEAlarmD2High, new EventXmlTemplate("AlarmIP2-D-High", EventXmlCategory.AlarmHighIP)},
                {EventType.eIEAlarmMIP1High, new EventXmlTemplate("AlarmIP1-MEAN-High", EventXmlCategory.AlarmHighIP)},
                {EventType.eIEAlarmMIP2High, new EventXmlTemplate("AlarmIP2-MEAN-High", EventXmlCategory.AlarmHighIP)},
                {
                    EventType.eIEAlarmTemp1High,
                    new EventXmlTemplate("AlarmTemperature1-High", EventXmlCategory.AlarmHighIP)
                },
                {
                    EventType.eIEAlarmTemp2High,
                    new EventXmlTemplate("AlarmTemperature2-High", EventXmlCategory.AlarmHighIP)
                },
                {EventType.eIEAlarmIP1Low, new EventXmlTemplate("AlarmIP1-S-Low", EventXmlCategory.AlarmLowIP)},
                {EventType.eIEAlarmD1Low, new EventXmlTemplate("AlarmIP1-D-Low", EventXmlCategory.AlarmLowIP)},
                {EventType.eIEAlarmIP2Low, new EventXmlTemplate("AlarmIP2-S-Low", EventXmlCategory.AlarmLowIP)},
                {EventType.eIEAlarmD2Low, new EventXmlTemplate("AlarmIP2-D-Low", EventXmlCategory.AlarmLowIP)},
                {EventType.eIEAlarmMIP1Low, new EventXmlTemplate("AlarmIP1-MEAN-Low", EventXmlCategory.AlarmLowIP)},
                {EventType.eIEAlarmMIP2Low, new EventXmlTemplate("AlarmIP2-MEAN-Low", EventXmlCategory.AlarmLowIP)},
                {
                    EventType.eIEAlarmTemp1Low,
                    new EventXmlTemplate("AlarmTemperature1-Low", EventXmlCategory.AlarmLowTemperature)
                },
                {
                    EventType.eIEAlarmTemp2Low,
                    new EventXmlTemplate("AlarmTemperature2-Low", EventXmlCategory.AlarmLowTemperature)
                },
                {EventType.eTwelveLead, new EventXmlTemplate("TwelveLead", EventXmlCategory.SequencedEvent)},
                {EventType.ePrint, new EventXmlTemplate("Print", EventXmlCategory.SequencedEvent)},
                {
                    EventType.eIEARAudioRecStartTime,
                    new EventXmlTemplate("AudioRecordStart", EventXmlCategory.SequencedEvent)
                },
                {
                    EventType.eSYSALIOPacingStarted,
                    new EventXmlTemplate("PacingStarted", EventXmlCategory.SequencedEvent)
                },
                {EventType.eSYSALIOPacingSet, new EventXmlTemplate("PacingSet", EventXmlCategory.SequencedEvent)},
                {
                    EventType.eSYSALIOPacingChanged,
                    new EventXmlTemplate("PacingChanged", EventXmlCategory.SequencedEvent)
                },
                {EventType.eSYSALIOPacingPaused, new EventXmlTemplate("PacingPaused", EventXmlCategory.SequencedEvent)},
                {EventType.eSYSALIOPacingStopped, new EventXmlTemplate("PacingStopped", EventXmlCategory.SequencedEvent)},
                {EventType.eIEAnalStartTime, new EventXmlTemplate("Analysis", EventXmlCategory.SequencedEvent)},
                {
                    EventType.eIELTimeOfIntervention,
                    new EventXmlTemplate("TimeOfIntervention", EventXmlCategory.GenericCaseEvent)
                },
                {
                    EventType.eSYSALIOTransmitFailed,
                    new EventXmlTemplate("TransmitFailed", EventXmlCategory.TransmitFailed)
                },
                {EventType.eSYSALIOTransmit, new EventXmlTemplate("Transmit", EventXmlCategory.Transmit)},
                {
                    EventType.eIELDepartScentTransport,
                    new EventXmlTemplate("DepartSceneTransport", EventXmlCategory.DepartSceneTransport)
                },
                {
                    EventType.eIELPatientDestTransport,
                    new EventXmlTemplate("ArriveDestinationTransport", EventXmlCategory.ArriveDestinationTransport)
                },
                {
                    EventType.eIEARAdvisorySpCO,
                    new EventXmlTemplate("SpCOAdvisory", EventXmlCategory.SpCOAdvisory)
                },
                {
                    EventType.eIEARAdvisorySpMET,
                    new EventXmlTemplate("SpMetAdvisory", EventXmlCategory.SpMetAdvisory)
                },
                {
                    EventType.eSYSALIOReplaceBatteryX,
                    new EventXmlTemplate("ReplaceBatteryX", EventXmlCategory.ReplaceBatteryX)
                },
                {
                    EventType.eRenriReloryLowBattery,
                    new EventXmlTemplate("AccessoryLowBattery", EventXmlCategory.AccessoryLowBattery)
                },
                {
                    EventType.eSYSALIOMetronomeOn,
                    new EventXmlTemplate("MetronomeOn", EventXmlCategory.CPRState)
                },
                {
                    EventType.ePCOCPRState,
                    new EventXmlTemplate("CPRState", EventXmlCategory.CPRState)
                },
                {
                    EventType.eSYSALIOInitialShock,
                    new EventXmlTemplate("Shock", EventXmlCategory.Shock)
                },
                {
                    EventType.eSYSALIODeviceAnnotation,
                    new EventXmlTemplate("DeviceAnnotation", EventXmlCategory.DeviceAnnotation)
                },
                {
                    EventType.ePCOIPLabelChanged,
                    new EventXmlTemplate("LabelChange", EventXmlCategory.IPLabelChange)
                },
                {
                    EventType.eSYSALIOTemperatureLabelChanged,
                    new EventXmlTemplate("TemperatureLabelChange", EventXmlCategory.TemperatureLabelChange)
                },
                {
                    EventType.eIELEnteredShock,
                    new EventXmlTemplate("EnteredShock", EventXmlCategory.EnteredShock)
                },
                {EventType.eIEAnnotationText, new EventXmlTemplate("UserAnnotation", EventXmlCategory.UserAnnotation)},
                {EventType.eIECPRAnnotationText, new EventXmlTemplate("CPRAnnotation", EventXmlCategory.CPRAnnotation)},
                {EventType.eIELCALLRECEIPT, new EventXmlTemplate("CallReceipt", EventXmlCategory.CallReceipt)},
                {EventType.eIELDISPATCHED, new EventXmlTemplate("Dispatched", EventXmlCategory.GenericIncidentEvent)},
                {EventType.eIELARRIVESCENE, new EventXmlTemplate("ArriveScene", EventXmlCategory.GenericIncidentEvent)},
                {
                    EventType.eIELARRIVEPATIENT,
                    new EventXmlTemplate("ArrivePatient", EventXmlCategory.GenericIncidentEvent)
                },
                {EventType.eIELUNITMOBILE, new EventXmlTemplate("UnitMobile", EventXmlCategory.GenericIncidentEvent)},
                {
                    EventType.eIELRETURNTOSERVICE,
                    new EventXmlTemplate("ReturnToService", EventXmlCategory.GenericIncidentEvent)
                },
                {
                    EventType.eITCPRBatteryEmptyWarning,
                    new EventXmlTemplate("TCPRBatteryLow", EventXmlCategory.TCPRBatteryLow)
                },
                {
                    EventType.eITCPRBackpadOutOfPositionDetected,
                    new EventXmlTemplate(
                        "TCPRBackpadOutOfPositionDetected",
                        EventXmlCategory.TCPRBackpadOutOfPositionDetected)
                },
                {
                    EventType.eITCPRSystemStateChanged,
                    new EventXmlTemplate("TCPRSystemStateChange", EventXmlCategory.TCPRSystemStateChange)
                },
                {
                    EventType.eITCPRServiceCode,
                    new EventXmlTemplate("TCPRServiceCode", EventXmlCategory.TCPRServiceCode)
                },
                {
                    EventType.eITCPRCRCModuleCheckFailed,
                    new EventXmlTemplate("TCPRCRCModuleCheckFailed", EventXmlCategory.TCPRCrcModuleCheckFailed)
                },
                {
                    EventType.eITCPRFLASHManagerQueueOverrun,
                    new EventXmlTemplate("TCPRFLASHManagerQueueOverrun", EventXmlCategory.TCPRFlashManagerQueueOverrun)
                },
                {
                    EventType.eITCPRRTCEventGetOrSetTime,
                    new EventXmlTemplate("TCPRRTCEventGetOrSetTime", EventXmlCategory.TCPRRtcEventGetOrSetTime)
                },
                {
                    EventType.eITCPRMainLoopOverrun,
                    new EventXmlTemplate("TCPRMainLoopOverrun", EventXmlCategory.TCPRMainLoopOverrun)
                },
                {
                    EventType.eITCPRDSPRecoveryAttempt,
                    new EventXmlTemplate("TCPRDSPRecoveryAttempt", EventXmlCategory.TCPRDspRecoveryAttempt)
                },
                {
                    EventType.eITCPRAssertDetected,
                    new EventXmlTemplate("TCPRAssertDetected", EventXmlCategory.TCPRAssertDetected)
                },
                {
                    EventType.eITCPRBackpadOutOfPositionResolved,
                    new EventXmlTemplate(
                        "TCPRBackpadOutOfPositionResolved",
                        EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eITCPRElectricalInterferenceDetected,
                    new EventXmlTemplate(
                        "TCPRElectricalInterferenceDetected",
                        EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eITCPRElectricalInterferenceResolved,
                    new EventXmlTemplate(
                        "TCPRElectricalInterferenceResolved",
                        EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.FULL_STORAGE_DATA_LOG_CAPABILITY_WARNING_A,
                    new EventXmlTemplate(
                        "TCPRDataLogFull",
                        EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eITCPRVentilationPhaseInitiated,
                    new EventXmlTemplate(
                        "TCPRVentilationPhaseInitiated",
                        EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eITCPRInactivityTimerStart,
                    new EventXmlTemplate(
                        "TCPRInactivityTimerStart",
                        EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eITCPRInactivityTimerEnd,
                    new EventXmlTemplate(
                        "TCPRInactivityTimerEnd",
                        EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eITCPRAudioOn,
                    new EventXmlTemplate(
                        "TCPRAudioOn",
                        EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eITCPRAudioOff,
                    new EventXmlTemplate(
                        "TCPRAudioOff",
                        EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eITCPRIntubatedModeInitiated,
                    new EventXmlTemplate(
                        "TCPRIntubatedModeInitiated",
                        EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eITCPRNonIntubatedModeInitiated,
                    new EventXmlTemplate(
                        "TCPRNonIntubatedModeInitiated",
                        EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eITCPRHibernationTempStateMachineFailed,
                    new EventXmlTemplate(
                        "TCPRHibernationTempStateMachineFailed",
                        EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eITCPRWatchdogSequenceCalledOutOfOrder,
                    new EventXmlTemplate(
                        "TCPRWatchdogSequenceCalledOutOfOrder",
                        EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eITCPRDSPUpgradeTimeoutErasingFlash,
                    new EventXmlTemplate(
                        "TCPRDSPUpgradeTimeoutErasingFlash",
                        EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eITCPRSystemShutdownDueToTimeout,
                    new EventXmlTemplate(
                        "TCPRSystemShutdownDueToTimeout",
                        EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eITCPRShutdownByButtonPress,
                    new EventXmlTemplate(
                        "TCPRShutdownByButtonPress",
                        EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eITCPRForceSensorTempRelatedAutozero,
                    new EventXmlTemplate(
                        "TCPRForceSensorTempRelatedAutozero",
                        EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eITCPRCriticalBatteryLevelDetected,
                    new EventXmlTemplate(
                        "TCPRCriticalBatteryLevelDetected",
                        EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOAdultMode,
                    new EventXmlTemplate("AdultMode", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOPediatricMode,
                    new EventXmlTemplate("PediatricMode", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOButtonReleased,
                    new EventXmlTemplate("ButtonUpNotPressed", EventXmlCategory.ButtonEvent)
                },
                {
                    EventType.eSYSALIOButtonPressed,
                    new EventXmlTemplate("ButtonDownPressed", EventXmlCategory.ButtonEvent)
                },
                {
                    EventType.eSYSALIOButtonHeldDown,
                    new EventXmlTemplate("ButtonDownHeld", EventXmlCategory.ButtonEvent)
                },
                {
                    EventType.eSYSALIOButtonStuckDown,
                    new EventXmlTemplate("ButtonDownStuck", EventXmlCategory.ButtonEvent)
                },
                {
                    EventType.eSYSALIOButtonOpen,
                    new EventXmlTemplate("ButtonOpen", EventXmlCategory.ButtonEvent)
                },
                {
                    EventType.eSYSALIOButtonClosed,
                    new EventXmlTemplate("ButtonClosed", EventXmlCategory.ButtonEvent)
                },
                {
                    EventType.ePCOCPRNotBeingPerformed,
                    new EventXmlTemplate("CPRIsNotBeingPerformed", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.ePCOCPRIsBeingPerformed,
                    new EventXmlTemplate("CPRIsBeingPerformed", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIORosettaAnalysisInitiated,
                    new EventXmlTemplate("RosettaAnalysisInitiated", EventXmlCategory.SequencedEvent)
                },
                {
                    EventType.eSYSALIORosettaAnalysisShockAdvised,
                    new EventXmlTemplate("RosettaAnalysisShockAdvised", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIORosettaAnalysisNoShockAdvised,
                    new EventXmlTemplate("RosettaAnalysisNoShockAdvised", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIORosettaAnalysisIndeterminate,
                    new EventXmlTemplate("RosettaAnalysisIndeterminate", EventXmlCategory.SequencedEvent)
                },
                {
                    EventType.eSYSALIORosettaAnalysisAborted,
                    new EventXmlTemplate("RosettaAnalysisAborted", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOShutdownBattery,
                    new EventXmlTemplate("ShutdownBattery", EventXmlCategory.GenericDeviceEvent)
                },
                {
                    EventType.eSYSALIOVoicePromptLanguage,
                    new EventXmlTemplate("VoicePromptLanguage", EventXmlCategory.VoicePromptLanguage)
                }
            };
        }

        /// <summary>
        /// Builds the vital table that the static constructor keeps in VitalTemplates, returning a
        /// new dictionary per call. Unlike the event table, it carries only a name per entry, with
        /// no category. The pairing of member to name is fixed by the entries alone and does not
        /// follow the member names: IPPleth is written as "RR", IPMisc as "SPO2" and EtCO2Numeric
        /// as "CO2". When tracing a stored vital, look up its entry here rather than judging from a
        /// member's name.
        /// </summary>
        private static IDictionary<EventValue, VitalXmlTemplate> CreateEventVitalTemplates()
        {
            // The collection initializer calls Add per entry, so a repeated EventValue throws
            // ArgumentException while the type initializes. The strings are what case files store,
            // and ToDataModelVitalType matches them exactly. Renaming one therefore turns every
            // already-written occurrence of the old name into eVUnknown on reading, even though
            // writing keeps working with the new name.
            return new Dictionary<EventValue, VitalXmlTemplate>
            {
                {EventValue.IPLeadName, new VitalXmlTemplate("P1-L")},
                {EventValue.IPLeadNumeric, new VitalXmlTemplate("P2-L")},
                {EventValue.TemperatureLeadNumeric, new VitalXmlTemplate("T1-L")},
                {EventValue.TemperatureMessageLead, new VitalXmlTemplate("T2-L")},
                {EventValue.IPSystolic, new VitalXmlTemplate("P1-S")},
                {EventValue.IPMeanArterial, new VitalXmlTemplate("P1-D")},
                {EventValue.IPDiastolic, new VitalXmlTemplate("P1-M")},
                {EventValue.IPScanWhisperData, new VitalXmlTemplate("P2-S")},
                {EventValue.IPScanWhisperNoData, new VitalXmlTemplate("P2-D")},
                {EventValue.IPScanWhisperDone, new VitalXmlTemplate("P2-M")},
                {EventValue.IPScanWhisperFail, new VitalXmlTemplate("NIBP-S")},
                {EventValue.IPSTSmall, new VitalXmlTemplate("NIBP-D")},
                {EventValue.IPSTOpposite, new VitalXmlTemplate("NIBP-M")},
                {EventValue.IPCapnoWave, new VitalXmlTemplate("P1-PR")},
                {EventValue.CO2Waveform, new VitalXmlTemplate("P2-PR")},
                {EventValue.ECGWaveform, new VitalXmlTemplate("NIBP-PR")},
                {EventValue.IPPleth, new VitalXmlTemplate("RR")},
                {EventValue.IPMisc, new VitalXmlTemplate("SPO2")},
                {EventValue.SpO2Numeric, new VitalXmlTemplate("SPO2-PR")},
                {EventValue.SpCO2Numeric, new VitalXmlTemplate("HR-PR")},
                {EventValue.SpMetNumeric, new VitalXmlTemplate("SPCO")},
                {EventValue.EtCO2Numeric, new VitalXmlTemplate("CO2")},
                {EventValue.SpCO2Smoothed, new VitalXmlTemplate("SPMET")},
                {EventValue.TemperatureNumeric, new VitalXmlTemplate("T1")},
                {EventValue.TemperatureMessage, new VitalXmlTemplate("T2")}
            };
        }

        /// <summary>
        /// Runs once, before the first access to any member of the class. The steps are ordered so
        /// that each forward table is assigned before the reverse map that enumerates it is built.
        /// If any step throws, for instance on a duplicate key or a duplicate name, the runtime
        /// wraps the error in TypeInitializationException. Every later use of XmlEventHelper in the
        /// same application domain then throws that same exception instead of retrying. A bad table
        /// entry therefore surfaces on the first call to any member, not at the entry itself.
        /// </summary>
        static XmlEventHelper()
        {
            // Assigned first because the next statement enumerates EventTemplates. Swapping the
            // two would call ToDictionary on a null property, which throws ArgumentNullException
            // during type initialization. Every lookup in this class goes through the value
            // AsReadOnly returns here.
            EventTemplates = CreateEventTemplates().AsReadOnly();
            // The reverse map is keyed by TypeName. ToDictionary throws ArgumentException when two
            // templates share a name, so every name must be unique across the whole table,
            // whatever its category. Keys use the default string comparer, which is ordinal and
            // case-sensitive. For example, the entry {eSYSALIOStandClear, "StandClear"} yields
            // XmlEventTypes["StandClear"] == eSYSALIOStandClear, while "standclear" has no entry.
            XmlEventTypes = EventTemplates.ToDictionary(eventTemplate => eventTemplate.Value.TypeName,
                                                        eventTemplate => eventTemplate.Key);
            // Built after both event maps, so a failure in the event table stops initialization
            // before any vital map exists, and either way the whole type fails to initialize. Like
            // EventTemplates, it has to be set before the following statement reads it.
            VitalTemplates = CreateEventVitalTemplates().AsReadOnly();
            // Built the same way as XmlEventTypes, so a repeated vital name throws
            // ArgumentException during type initialization. Keys are case-sensitive. For example,
            // {TemperatureNumeric, "T1"} yields XmlVitalTypes["T1"] == TemperatureNumeric.
            XmlVitalTypes = VitalTemplates.ToDictionary(vitalTemplate => vitalTemplate.Value.TypeName,
                                                        vitalTemplate => vitalTemplate.Key);
        }

        /// <summary>
        /// Forward event map used by both ToXmlString(EventType) and GetXmlCategory. The private
        /// setter lets only code inside this class replace it, and only the static constructor does
        /// so, so every caller sees the table built at type initialization.
        /// </summary>
        public static IDictionary<EventType, EventXmlTemplate> EventTemplates { get; private set; }

        /// <summary>
        /// Name-to-type map consulted by ToDataModelEventType. It has exactly one entry per
        /// EventTemplates entry, because it is projected from that table and the projection throws
        /// rather than drop a clashing name.
        /// </summary>
        public static IDictionary<string, EventType> XmlEventTypes { get; private set; }

        /// <summary>
        /// Forward vital map used by ToXmlString(EventValue). Like EventTemplates, it is set once
        /// by the static constructor through the private setter.
        /// </summary>
        public static IDictionary<EventValue, VitalXmlTemplate> VitalTemplates { get; private set; }

        /// <summary>
        /// Name-to-vital map consulted by ToDataModelVitalType, with one entry per VitalTemplates
        /// entry. For example, "SPCO" maps to SpMetNumeric and "SPMET" to SpCO2Smoothed, exactly as
        /// the table pairs them.
        /// </summary>
        public static IDictionary<string, EventValue> XmlVitalTypes { get; private set; }

        /// <summary>
        /// The read path is lenient. An unknown name gives eUnknown instead of throwing, so a file
        /// holding names missing from this table still loads. The match is exact and
        /// case-sensitive, with no trimming, so "StandClear" maps to eSYSALIOStandClear but "
        /// StandClear" and "standclear" both give eUnknown. A null argument throws
        /// ArgumentNullException from TryGetValue. eUnknown has no template of its own, so passing
        /// the result straight to ToXmlString throws.
        /// </summary>
        public static EventType ToDataModelEventType(this string xmlEventType)
        {
            // TryGetValue sets this to the found type on a hit, or to the default EventType on a
            // miss. The result is therefore chosen by the returned bool, not by this variable's
            // value.
            EventType dataModelEventType;

            // One lookup both tests and fetches. For every type in the table, ToXmlString followed
            // by this method returns the starting type, because the reverse map is built from the
            // same entries and a name clash would have stopped type initialization. Trace: eIELCPR
            // writes "CPR", and "CPR" reads back as eIELCPR.
            return XmlEventTypes.TryGetValue(xmlEventType, out dataModelEventType)
                       ? dataModelEventType
                       : EventType.eUnknown;
        }

        /// <summary>
        /// Write path for event types and the strict counterpart of ToDataModelEventType. It
        /// returns the template's name: eSYSALIOReadVitals gives "Vitals" and eIELHospDisch gives
        /// "DischargedTime". Any type with no entry, eUnknown included, throws CaseXmlException. A
        /// value that was read back as eUnknown therefore can't be written again until it is
        /// replaced by a mapped type.
        /// </summary>
        public static string ToXmlString(this EventType eventType)
        {
            // Receives the matched template and is read only on the branch where TryGetValue
            // returned true.
            EventXmlTemplate eventTemplate;

            // Single lookup keyed by the enum. A miss falls through to the throw below instead of
            // returning a placeholder, so nothing is ever written under a made-up name.
            if (EventTemplates.TryGetValue(eventType, out eventTemplate))
            {
                // TypeName is the exact string stored in case files and the same key XmlEventTypes
                // uses to read it back.
                return eventTemplate.TypeName;
            }

            // The message is built with the invariant culture from the InvalidCaseEventType format
            // in NonLocalizableStrings, with the rejected enum value as its only argument. An enum
            // argument formats as its member name, or as its number when the value matches no
            // member.
            throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture,
                                                     NonLocalizableStrings.InvalidCaseEventType,
                                                     eventType));
        }

        /// <summary>
        /// Returns the category stored beside the type's name. For example, eIELASPIRIN gives
        /// Medication, eIEAlarmTemp1Low gives AlarmLowTemperature and eSYSALIOInitialShock gives
        /// Shock. Unlike ToXmlString, it does not throw for a type missing from the table but
        /// returns EventXmlCategory.Unknown. That is also what eUnknown from ToDataModelEventType
        /// yields, so a caller can learn that a type is unmapped without catching an exception.
        /// </summary>
        public static EventXmlCategory GetXmlCategory(this EventType eventType)
        {
            // Holds the found template and is read only when the lookup succeeds.
            EventXmlTemplate eventTemplate;

            // Reads the same EventTemplates as ToXmlString, so a type that has a name there always
            // has a category here, and the reverse also holds.
            if (EventTemplates.TryGetValue(eventType, out eventTemplate))
            {
                // The category comes from the template alone, never from the name or from the enum
                // member's spelling.
                return eventTemplate.Category;
            }

            // Reached for eUnknown and for any EventType not listed in CreateEventTemplates. No
            // entry in the table uses Unknown, so this value can only mean that the type has no
            // entry.
            return EventXmlCategory.Unknown;
        }

        /// <summary>
        /// Only the EventValue members listed in CreateEventVitalTemplates count as vitals. Any
        /// other EventValue, eVUnknown included, throws CaseXmlException with the ValueIsNotVital
        /// message. For example, IPScanWhisperFail returns "NIBP-S".
        /// </summary>
        public static string ToXmlString(this EventValue vitalType)
        {
            // Set by TryGetValue, and its value matters only on the success branch.
            VitalXmlTemplate vitalTemplate;

            // Same single-lookup pattern as the event overload, but against VitalTemplates, so
            // only the members listed in the vital table pass.
            if (VitalTemplates.TryGetValue(vitalType, out vitalTemplate))
            {
                // The name returned here is the key under which XmlVitalTypes maps back to the
                // same EventValue, so writing a vital and then reading it returns the value it
                // started with.
                return vitalTemplate.TypeName;
            }

            // Same message construction as the event overload, but with the ValueIsNotVital
            // format, the invariant culture and the rejected EventValue as the only argument.
            throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture,
                                                     NonLocalizableStrings.ValueIsNotVital,
                                                     vitalType));
        }

        /// <summary>
        /// The vital counterpart of ToDataModelEventType. An unknown name gives eVUnknown, the
        /// match is exact and case-sensitive, and null throws ArgumentNullException. "NIBP-S" gives
        /// IPScanWhisperFail, but "nibp-s" gives eVUnknown. eVUnknown has no template, so passing it back to
        /// ToXmlString throws.
        /// </summary>
        public static EventValue ToDataModelVitalType(this string xmlVitalType)
        {
            // Assigned by TryGetValue, but the default it receives on a miss is never returned,
            // because the conditional picks eVUnknown instead.
            EventValue dataModelVitalType;

            // The round trip holds for every listed vital: TemperatureMessage writes "T2", and
            // "T2" reads back as TemperatureMessage. That follows because XmlVitalTypes is
            // projected from the same entries and a duplicate name would have stopped type
            // initialization.
            return XmlVitalTypes.TryGetValue(xmlVitalType, out dataModelVitalType)
                       ? dataModelVitalType
                       : EventValue.eVUnknown;
        }
    }
}
