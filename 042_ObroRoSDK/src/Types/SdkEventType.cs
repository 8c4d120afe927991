/*
 * Assigns a 16-bit code to each kind of device event and exposes the set to COM under a fixed
 * GUID. The top four bits of a code mark its group: 0 for Report; 3 for defib, pacing, analysis,
 * alarm, prompt, vitals and LIFEPAK 15 events; 6 for TrueCPR; 7 for monitor settings; 0xC for NDG
 * entries; 0xF for internal markers. Most members are written as a group base plus an offset, so
 * the number a caller sees is the computed sum, not the offset. The default value 0 is Report, not
 * None.
 */
using System.Runtime.InteropServices;

namespace ObroRo.SDK.Types
{
    [ComVisible(true)]
    [Guid("A9D8C94B-1CFE-4541-81BB-80E889EA3065")]
    public enum SdkEventType
    {
        /// <summary>
        /// None is 0xFFFF, the highest 16-bit code. It lies inside the 0xF000–0xFFFF internal range
        /// but clashes with nothing there, since the internal members stop at 0xF00C. A field that
        /// was never set holds 0, which reads as Report.
        /// </summary>
        None = 0xFFFF,
        // base event type values
        Report = 0x0000,
        /// <summary>
        /// (0x0003 &lt;&lt; 12) is 0x3000, or 12288, and each member below adds an offset to it.
        /// PacingStarted, for example, is 12288 + 16 = 12304 (0x3010). Offsets move to a new
        /// multiple of 16 for each family: the first six events use 0–5, pacing 16–21, analysis
        /// 32–46, alarms 48–76, prompts 80–89, and vitals and trend 96–100.
        /// </summary>
        Defib = (0x0003 << 12),
        _12Lead = (0x0003 << 12) + 1,
        Print = (0x0003 << 12) + 2,
        InitialRhythm = (0x0003 << 12) + 3,
        CPSS = (0x0003 << 12) + 4,
        Defib_PostShock = (0x0003 << 12) + 5,
        PacingStarted = (0x0003 << 12) + 16,
        PacingSet = (0x0003 << 12) + 17,
        PacingChanged = (0x0003 << 12) + 18,
        PacingPaused = (0x0003 << 12) + 19,
        PacingStopped = (0x0003 << 12) + 20,
        PacingPauseOff = (0x0003 << 12) + 21,
        /// <summary>
        /// Analysis codes run without gaps from offset 32 (0x3020) to 46 (0x302E). Offset 47 has no
        /// member.
        /// </summary>
        SAS_Initiated = (0x0003 << 12) + 32,
        SAS_SegmentStart = (0x0003 << 12) + 33,
        SAS_Shockable = (0x0003 << 12) + 34,
        SAS_Nonshockable = (0x0003 << 12) + 35,
        SAS_ShockAdvised = (0x0003 << 12) + 36,
        SAS_NoShockAdvised = (0x0003 << 12) + 37,
        SAS_Stopped = (0x0003 << 12) + 38,
        SAS_StopLeadsOff = (0x0003 << 12) + 39,
        SAS_StopCableOff = (0x0003 << 12) + 40,
        SAS_StopManual = (0x0003 << 12) + 41,
        SAS_StopMotionTimeout = (0x0003 << 12) + 42,
        SAS_StopDeviceError = (0x0003 << 12) + 43,
        SAS_StopCommand = (0x0003 << 12) + 44,
        SAS_Motion = (0x0003 << 12) + 45,
        SAS_MotionStopped = (0x0003 << 12) + 46,    
        /// <summary>
        /// Alarms take offsets 48–75 (0x3030–0x304B) in High/Low pairs: each High member is even
        /// and its Low partner is the next odd number. Alarm_Apnea at 76 has no partner.
        /// </summary>
        Alarm_HR_High = (0x0003 << 12) + 48,
        Alarm_HR_Low = (0x0003 << 12) + 49,
        Alarm_SPO2_High = (0x0003 << 12) + 50,
        Alarm_SPO2_Low = (0x0003 << 12) + 51,
        Alarm_CO2_High = (0x0003 << 12) + 52,
        Alarm_CO2_Low = (0x0003 << 12) + 53,
        Alarm_NIBPSys_High = (0x0003 << 12) + 54,
        Alarm_NIBPSys_Low = (0x0003 << 12) + 55,
        Alarm_NIBPDia_High = (0x0003 << 12) + 56,
        Alarm_NIBPDia_Low = (0x0003 << 12) + 57,
        Alarm_IP1Sys_High = (0x0003 << 12) + 58,
        Alarm_IP1Sys_Low = (0x0003 << 12) + 59,
        Alarm_IP1Dia_High = (0x0003 << 12) + 60,
        Alarm_IP1Dia_Low = (0x0003 << 12) + 61,
        Alarm_IP2Sys_High = (0x0003 << 12) + 62,
        Alarm_IP2Sys_Low = (0x0003 << 12) + 63,
        Alarm_IP2Dia_High = (0x0003 << 12) + 64,
        Alarm_IP2Dia_Low = (0x0003 << 12) + 65,
        Alarm_SPO2PR_High = (0x0003 << 12) + 66,
        Alarm_SPO2PR_Low = (0x0003 << 12) + 67,
        Alarm_NIBPPR_High = (0x0003 << 12) + 68,
        Alarm_NIBPPR_Low = (0x0003 << 12) + 69,
        Alarm_InspCO2_High = (0x0003 << 12) + 70,
        Alarm_InspCO2_Low = (0x0003 << 12) + 71,
        Alarm_EtCO2_High = (0x0003 << 12) + 72,
        Alarm_EtCO2_Low = (0x0003 << 12) + 73,
        Alarm_RespRate_High = (0x0003 << 12) + 74,
        Alarm_RespRate_Low = (0x0003 << 12) + 75,
        Alarm_Apnea = (0x0003 << 12) + 76,
        /// <summary>
        /// Prompt codes take offsets 80–89. Annotations at 88 sits inside that run, between
        /// Prompt_IfNoPulse and Prompt_LowBattery.
        /// </summary>
        UnknownDevicePrompt = (0x0003 << 12) + 80,
        Prompt_PushAnalyze = (0x0003 << 12) + 81,
        Prompt_ConnectElect = (0x0003 << 12) + 82,
        Prompt_ReplaceBattery = (0x0003 << 12) + 83,
        Prompt_StandClear = (0x0003 << 12) + 84,
        Prompt_PushToShock = (0x0003 << 12) + 85,
        Prompt_CheckForPulse = (0x0003 << 12) + 86,
        Prompt_IfNoPulse = (0x0003 << 12) + 87,
        Annotations = (0x0003 << 12) + 88,
        Prompt_LowBattery = (0x0003 << 12) + 89,
        /// <summary>
        /// Vitals and trend codes end at offset 100 (0x3064). Offsets 101–111 (0x3065–0x306F) carry
        /// no member before the hex literals start at 0x3070.
        /// </summary>
        VitalSigns = (0x0003 << 12) + 96,
        NIBP = (0x0003 << 12) + 97,
        TrendData = (0x0003 << 12) + 98,
        Trend_StartTime = (0x0003 << 12) + 99,
        Trend_StopTime = (0x0003 << 12) + 100,
        // LIFEPAK 15 Events      --   Event Codes 0x3070 - 0x30D9
        BatteryRemoved = 0x3070,
        BatteryReplaced = 0x3071,
        PowerOff = 0x3072,
        PowerOn = 0x3073,
        ExternalPowerStatusChange = 0x3074,
        ChargeButtonPressed = 0x3075,
        ECGMode = 0x3076,
        RecoveryState = 0x3077,
        PatientAdvisory_SpCO = 0x3078,
        PatientAdvisory_SpMet = 0x3079,
        CPRMetronome_On = 0x307A,
        CPRMetronome_Off = 0x307B,
        CPRMetronome_Change = 0x307C,
        CancelInitCPRTime = 0x307D,
        ReplaceBatteryX = 0x307E,
        AccessoryLowBattery = 0x307F,
        /// <summary>
        /// 0x3080 has no member; the sequence picks up again at 0x3081.
        /// </summary>
        PatientConnected = 0x3081,
        LeadOff = 0x3082,
        ChargeRemoved = 0x3083,
        ChargeComplete = 0x3084,
        ConnectElectrodes = 0x3085,
        LowBattery = 0x3086,
        CPRPrompt = 0x3087,
        ReplaceBattery = 0x3088,
        OutOfMemCleared = 0x3089,
        OutOfMemGeneral = 0x308A,
        OutOfMemAudio = 0x308B,
        OutOfMemEvents = 0x308C,
        OutOfMemECG = 0x308D,
        AdvisoryMode = 0x308E,
        ManualMode = 0x308F,
        ServiceFault = 0x3090,
        SyncOn = 0x3091,
        SyncOff = 0x3092,
        Asystole = 0x3093,
        AlarmsOn = 0x3094,
        VFVT_AlarmOn = 0x3095,
        VFVT_AlarmOff = 0x3096,
        IntPacerDetectOn = 0x3097,
        IntPacerDetectOff = 0x3098,
        ApneaDetect = 0x3099,
        CO2_AutoZero = 0x309A,
        CPRPrompt_2 = 0x309B,
        IPLabelChange = 0x309C,
        _5WireCableOn = 0x309D,
        _5WireCableOff = 0x309E,
        StopCPRPrompt = 0x309F,
        TransmitFailed = 0x30A0,
        TransmitComplete = 0x30A1,
        TransmitCancelled = 0x30A2,
        RemoteSyncOn = 0x30A3,
        RemoteSyncOff = 0x30A4,
        Impedance = 0x30A5,
        QuickSetWideAlarmEnabled = 0x30A6,
        QuickSetWideAlarmDisabled = 0x30A7,
        QuickSetNarrowAlarmEnabled = 0x30A8,    
        QuickSetNarrowAlarmDisabled = 0x30A9,
        AEDMode = 0x30AA,
        /// <summary>
        /// Codes 0x30AB–0x30AF and 0x30B5–0x30BF are unassigned. This leaves the impedance codes
        /// 0x30B0–0x30B4 as their own run, separate from the run that starts at 0x30C0.
        /// </summary>
        Imped_ConnectElec = 0x30B0,
        Imped_Analysis = 0x30B1,
        Imped_PreShock = 0x30B2,
        Imped_PostShock = 0x30B3,
        Imped_Generic = 0x30B4,
        WaveformData = 0x30C0,
        StartCharging = 0x30C1,
        ChargeNotReached = 0x30C2,
        CheckPatientCleared = 0x30C3,
        CO2_InitOn = 0x30C4,
        CO2_InitOff = 0x30C5,
        CO2_AutozeroOn = 0x30C6,
        CO2_AutozeroOff = 0x30C7,
        CO2_PurgingOn = 0x30C8,
        CO2_PurgingOff = 0x30C9,
        CO2_FilterConnect = 0x30CA,
        CO2_FilterDisconnect = 0x30CB,
        CO2_FilterBlocked = 0x30CC,
        CO2_FilterCleared = 0x30CD,
        IP_Zeroing = 0x30CE,
        IP_NotZeroed = 0x30CF,
        IP_Zeroed = 0x30D0,
        IP_TransducerNotDetected = 0x30D1,
        SPO2_SearchingForPulse = 0x30D2,
        SPO2_NoSensorDetected = 0x30D3,
        SPO2_SensorOff = 0x30D4,
        SPO2_Normal = 0x30D5,
        SPO2_Unknown_Sensor = 0x30D6,
        SPO2_Low_Perfusion = 0x30D7,
        TemperatureLabelChange = 0x30D8,
        SPO2_Check_Sensor = 0x30D9,
        /// <summary>
        /// These members go back to offset form. Offset 224 gives 12288 + 224 = 12512, which is
        /// 0x30E0, just above the last literal 0x30D9, so no two members here share a value. These
        /// alarms follow the same even-High, odd-Low pairing as offsets 48–75.
        /// </summary>
        Alarm_ARTSys_High = (0x0003 << 12) + 224,
        Alarm_ARTSys_Low = (0x0003 << 12) + 225,
        Alarm_ARTDia_High = (0x0003 << 12) + 226,
        Alarm_ARTDia_Low = (0x0003 << 12) + 227,
        Alarm_PASys_High = (0x0003 << 12) + 228,
        Alarm_PASys_Low = (0x0003 << 12) + 229,
        Alarm_PADia_High = (0x0003 << 12) + 230,
        Alarm_PADia_Low = (0x0003 << 12) + 231,
        Alarm_CVP_High = (0x0003 << 12) + 232,
        Alarm_CVP_Low = (0x0003 << 12) + 233,
        Alarm_ICP_High = (0x0003 << 12) + 234,
        Alarm_ICP_Low = (0x0003 << 12) + 235,
        Alarm_LAP_High = (0x0003 << 12) + 236,
        Alarm_LAP_Low = (0x0003 << 12) + 237,
        Alarm_IP1Mean_High = (0x0003 << 12) + 238,
        Alarm_IP1Mean_Low = (0x0003 << 12) + 239,
        Alarm_IP2Mean_High = (0x0003 << 12) + 240,
        Alarm_IP2Mean_Low = (0x0003 << 12) + 241,
        Alarm_Temperature1_High = (0x0003 << 12) + 242,
        Alarm_Temperature1_Low = (0x0003 << 12) + 243,
        Alarm_Temperature2_High = (0x0003 << 12) + 244,
        Alarm_Temperature2_Low = (0x0003 << 12) + 245,
        /// <summary>
        /// Offsets 246–268 reach 12288 + 268 = 0x310C, past 0x30FF. That value still has 3 in its
        /// top four bits, so it stays in the same group.
        /// </summary>
        AudioRecordStart = (0x0003 << 12) + 246,
        AdultMode = (0x0003 << 12) + 247,
        PediatricMode = (0x0003 << 12) + 248,
        ButtonUpNotPressed = (0x0003 << 12) + 249,
        ButtonDownPressed = (0x0003 << 12) + 250,
        ButtonDownHeld = (0x0003 << 12) + 251,
        ButtonDownStuck = (0x0003 << 12) + 252,
        ButtonOpen = (0x0003 << 12) + 253,
        ButtonClosed = (0x0003 << 12) + 254,
        CPRIsNotBeingPerformed = (0x0003 << 12) + 255,
        CPRIsBeingPerformed = (0x0003 << 12) + 256,
        ElectrodeConnectionStatusUnknown = (0x0003 << 12) + 257,
        ElectrodeConnected = (0x0003 << 12) + 258,
        ElectrodeDisconnected = (0x0003 << 12) + 259,
        RosettaAnalysisInitiated = (0x0003 << 12) + 260,
        RosettaAnalysisShockAdvised = (0x0003 << 12) + 261,
        RosettaAnalysisNoShockAdvised = (0x0003 << 12) + 262,
        RosettaAnalysisIndeterminate = (0x0003 << 12) + 263,
        RosettaAnalysisAborted = (0x0003 << 12) + 264,
        VoicePromptLanguage = (0x0003 << 12) + 265,
        ShutdownBattery = (0x0003 << 12) + 266,
        NotCPRIsNotBeingPerformed = (0x0003 << 12) + 267,
        NotCPRIsBeingPerformed = (0x0003 << 12) + 268,
        // TrueCPR Events                      Event Codes 0x6000 - 0x60FF (24576 - 24831)
        TrueCPR_BaseValue = (0x6 << 12),
        TrueCPR_InitializationComplete = (0x6 << 12),           // 0x6000
        TrueCPR_BatteryLow = (0x6 << 12) + 1,                   // 0x6001
        TrueCPR_BackpadOutOfPositionDetected = (0x6 << 12) + 2, // 0x6002
        TrueCPR_BackpadOutOfPositionResolved = (0x6 << 12) + 3, // 0x6003
        TrueCPR_ElectricalInterferenceDetected = (0x6 << 12) + 4, // 0x6004
        TrueCPR_ElectricalInterferenceResolved = (0x6 << 12) + 5, // 0x6005
        TrueCPR_SystemStateChange = (0x6 << 12) + 6,            // 0x6006
        TrueCPR_DataLogFull = (0x6 << 12) + 7,                  // 0x6007
        TrueCPR_ServiceCode = (0x6 << 12) + 8,                  // 0x6008
        TrueCPR_VentilationPhaseInitiated = (0x6 << 12) + 9,    // 0x6009
        TrueCPR_InactivityTimerStart = (0x6 << 12) + 10,        // 0x600A
        TrueCPR_InactivityTimerEnd = (0x6 << 12) + 11,          // 0x600B
        /// <summary>
        /// Offsets 12, 14 and 15 (0x600C, 0x600E, 0x600F) have no member. The trailing hex comments
        /// agree with the computed values; here 0x6000 + 13 = 0x600D.
        /// </summary>
        TrueCPR_BatteryMeasurementLoaded = (0x6 << 12) + 13,    // 0x600D
        TrueCPR_AudioOn = (0x6 << 12) + 16,                     // 0x6010
        TrueCPR_AudioOff = (0x6 << 12) + 17,                    // 0x6011
        TrueCPR_IntubatedModeInitiated = (0x6 << 12) + 18,      // 0x6012
        TrueCPR_NonIntubatedModeInitiated = (0x6 << 12) + 19,   // 0x6013
        TrueCPR_USBConnected = (0x6 << 12) + 20,                // 0x6014
        TrueCPR_CRCModuleCheckFailed = (0x6 << 12) + 21,        // 0x6015
        TrueCPR_HibernationTempStateMachineFailed = (0x6 << 12) + 22, // 0x6016
        TrueCPR_FLASHManagerQueueOverrun = (0x6 << 12) + 23,    // 0x6017
        TrueCPR_EventLogSizeMismatchOnReadout = (0x6 << 12) + 24, // 0x6018
        TrueCPR_RTCEventGetOrSetTime = (0x6 << 12) + 25,        // 0x6019
        TrueCPR_WatchdogSequenceCalledOutOfOrder = (0x6 << 12) + 26, // 0x601A
        TrueCPR_MainLoopOverrun = (0x6 << 12) + 27,             // 0x601B
        TrueCPR_DSPUpgradeFailedByteCheck = (0x6 << 12) + 28,   // 0x601C
        TrueCPR_DSPUpgradeTimeoutWritingBootloader = (0x6 << 12) + 29, // 0x601D
        TrueCPR_DSPUpgradeTimeoutErasingFlash = (0x6 << 12) + 30, // 0x601E
        TrueCPR_DSPUpgradeTimeoutErasingFlashResponse = (0x6 << 12) + 31, // 0x601F
        TrueCPR_DSPUpgradeTimeoutReprogrammingFlash = (0x6 << 12) + 32, // 0x6020
        TrueCPR_DSPUpgradeTimeoutListeningForFlashReprogram = (0x6 << 12) + 33, // 0x6021
        TrueCPR_USBModeChange = (0x6 << 12) + 34,               // 0x6022
        TrueCPR_USBBulkTxIdleTimeout = (0x6 << 12) + 35,        // 0x6023
        TrueCPR_USBBulkTxSpaceTimeout = (0x6 << 12) + 36,       // 0x6024
        TrueCPR_USBBufferReset = (0x6 << 12) + 37,              // 0x6025
        TrueCPR_SystemShutdownDueToTimeout = (0x6 << 12) + 38,  // 0x6026
        TrueCPR_ShutdownByButtonPress = (0x6 << 12) + 39,       // 0x6027
        TrueCPR_ShutdownPower = (0x6 << 12) + 40,               // 0x6028
        TrueCPR_AutoZeroNotAchieved = (0x6 << 12) + 41,         // 0x6029
        TrueCPR_ForceSensorTempRelatedAutozero = (0x6 << 12) + 42, // 0x602A
        TrueCPR_SystemLogReset = (0x6 << 12) + 43,              // 0x602B
        TrueCPR_ActivitySessionLogReset = (0x6 << 12) + 44,     // 0x602C
        TrueCPR_CriticalBatteryLevelDetected = (0x6 << 12) + 45, // 0x602D
        TrueCPR_BatteryReplacementDetected = (0x6 << 12) + 46,  // 0x602E
        TrueCPR_DSPRecoveryAttempt = (0x6 << 12) + 47,          // 0x602F
        /// <summary>
        /// TrueCPR codes end at 0x6030; the rest of 0x6031–0x60FF has no member.
        /// </summary>
        TrueCPR_AssertDetected = (0x6 << 12) + 48,              // 0x6030
        // Monitor    Event Codes 0x7000 - 0x70FF (28672 - 28927)
        LeadChange = (0x0007 << 12) + 0,
        Gain = (0x0007 << 12) + 1,
        FreqResponse = (0x0007 << 12) + 2,
        // National Data Guidelines (NDG) Events
        // NDG - Event Time
        NDGE_DepartScene = (0x0C * 4096) + 0x350 + 1,           // Base value = (0x0C * 4096) + 0x350 = 50000
        NDGE_ArriveDestination = (0x0C * 4096) + 0x350 + 2,     // 50002
        NDGE_CallReceipt = (0x0C * 4096) + 0x350 + 3,           // 50003
        NDGE_Dispatched = (0x0C * 4096) + 0x350 + 4,            // 50004
        NDGE_ArriveScene = (0x0C * 4096) + 0x350 + 5,           // 50005
        NDGE_ArrivePatient = (0x0C * 4096) + 0x350 + 6,         // 50006
        NDGE_TimeOfCollapse = (0x0C * 4096) + 0x350 + 7,        // 50007
        NDGE_OnsetOfSymptoms = (0x0C * 4096) + 0x350 + 8,       // 50008
        NDGE_TimeOfIntervention = (0x0C * 4096) + 0x350 + 9,    // 50009
        NDGE_TimeOfDeath = (0x0C * 4096) + 0x350 + 10,          // 50010
        NDGE_UnitMobile = (0x0C * 4096) + 0x350 + 11,           // 50011
        NDGE_ReturnToService = (0x0C * 4096) + 0x350 + 12,      // 50012
        NDGE_ROSVTime = (0x0C * 4096) + 0x350 + 13,             // 50013
        NDGE_CPRAbandonTime = (0x0C * 4096) + 0x350 + 14,       // 50014
        NDGE_DischargeTime = (0x0C * 4096) + 0x350 + 15,        // 50015
        NDGE_ROSCTime = (0x0C * 4096) + 0x350 + 16,             // 50016
        // NDG - 3.17 Discharge Diagnosis
        NDGE_HospDischargeDiagnosis = (0x0C * 4096) + 0x350 + 18, // 50018
        NDGE_EDDischargeDiagnosis = (0x0C * 4096) + 0x350 + 19, // 50019
        // NDG - Medications - Appendix A
        NDGE_Adenosine = (0x0C * 4096) + 0x350 + 70,            // 50070
        NDGE_Aminophylline = (0x0C * 4096) + 0x350 + 71,        // 50071
        NDGE_Amrinone = (0x0C * 4096) + 0x350 + 73,             // 50073
        NDGE_Aspirin = (0x0C * 4096) + 0x350 + 76,              // 50076
        NDGE_Atenolol = (0x0C * 4096) + 0x350 + 78,             // 50078
        NDGE_Atropine = (0x0C * 4096) + 0x350 + 80,             // 50080
        NDGE_BretyliumTosylate = (0x0C * 4096) + 0x350 + 82,    // 50082
        NDGE_CalciumChloride = (0x0C * 4096) + 0x350 + 83,      // 50083
        NDGE_CharcoalActivated = (0x0C * 4096) + 0x350 + 85,    // 50085
        NDGE_DextroseAndWater = (0x0C * 4096) + 0x350 + 87,     // 50087
        NDGE_Diltiazem = (0x0C * 4096) + 0x350 + 90,            // 50090
        NDGE_Digoxin = (0x0C * 4096) + 0x350 + 91,              // 50091
        NDGE_Dobutamine = (0x0C * 4096) + 0x350 + 92,           // 50092
        NDGE_Dopamine = (0x0C * 4096) + 0x350 + 93,             // 50093
        NDGE_Norepinephrine = (0x0C * 4096) + 0x350 + 94,       // 50094
        NDGE_Esmolol = (0x0C * 4096) + 0x350 + 95,              // 50095
        NDGE_Labetalol = (0x0C * 4096) + 0x350 + 96,            // 50096
        NDGE_Flumazenil = (0x0C * 4096) + 0x350 + 97,           // 50097
        NDGE_Heparin = (0x0C * 4096) + 0x350 + 98,              // 50098
        NDGE_Glucagon = (0x0C * 4096) + 0x350 + 99,             // 50099
        NDGE_Isoproterenol = (0x0C * 4096) + 0x350 + 101,       // 50101
        NDGE_Furosemide = (0x0C * 4096) + 0x350 + 105,          // 50105
        NDGE_Lidocaine = (0x0C * 4096) + 0x350 + 106,           // 50106
        NDGE_Epinephrine = (0x0C * 4096) + 0x350 + 107,         // 50107
        NDGE_Metoprolol = (0x0C * 4096) + 0x350 + 108,          // 50108
        NDGE_MagnesiumSulfate = (0x0C * 4096) + 0x350 + 112,    // 50112
        NDGE_Morphine = (0x0C * 4096) + 0x350 + 113,            // 50113
        NDGE_Mannitol = (0x0C * 4096) + 0x350 + 114,            // 50114
        NDGE_SodiumBicarbonate = (0x0C * 4096) + 0x350 + 116,   // 50116
        NDGE_Naloxone = (0x0C * 4096) + 0x350 + 117,            // 50117
        NDGE_Nitro = (0x0C * 4096) + 0x350 + 118,               // 50118
        NDGE_Oxygen = (0x0C * 4096) + 0x350 + 119,              // 50119
        NDGE_Throm_Agents = (0x0C * 4096) + 0x350 + 120,        // 50120
        NDGE_Nrml_Saline = (0x0C * 4096) + 0x350 + 121,         // 50121
        NDGE_Lact_Ringers = (0x0C * 4096) + 0x350 + 122,        // 50122
        NDGE_Procainamide = (0x0C * 4096) + 0x350 + 127,        // 50127
        NDGE_Propanolol = (0x0C * 4096) + 0x350 + 128,          // 50128
        NDGE_Nitroprusside = (0x0C * 4096) + 0x350 + 130,       // 50130
        NDGE_Streptokinase = (0x0C * 4096) + 0x350 + 134,       // 50134
        NDGE_Diazepam = (0x0C * 4096) + 0x350 + 144,            // 50144
        NDGE_Midazolam = (0x0C * 4096) + 0x350 + 145,           // 50145
        NDGE_VerapamilHCL = (0x0C * 4096) + 0x350 + 147,        // 50147
        // NDG - Procedures & Interventions - Appendix B
        NDGE_EMSCPR = (0x0C * 4096) + 0x350 + 152,              // 50152
        NDGE_CPR = (0x0C * 4096) + 0x350 + 153,                 // 50153
        NDGE_Shock = (0x0C * 4096) + 0x350 + 154,               // 50154
        NDGE_Intubation = (0x0C * 4096) + 0x350 + 155,          // 50155
        NDGE_Central_Line = (0x0C * 4096) + 0x350 + 156,        // 50156
        NDGE_Flutter_Valve = (0x0C * 4096) + 0x350 + 157,       // 50157
        NDGE_Cutdown = (0x0C * 4096) + 0x350 + 158,             // 50158
        NDGE_Tracheostomy = (0x0C * 4096) + 0x350 + 159,        // 50159
        NDGE_Intraos_Access = (0x0C * 4096) + 0x350 + 160,      // 50160
        NDGE_Foreign_Bdy_Removal = (0x0C * 4096) + 0x350 + 161, // 50161
        NDGE_Bag_Valve_Device = (0x0C * 4096) + 0x350 + 162,    // 50162
        NDGE_IVAccess = (0x0C * 4096) + 0x350 + 163,            // 50163
        // NDG - Vital Signs
        NDGE_HeartRate = (0x0C * 4096) + 0x350 + 202,           // 50202
        NDGE_Orientation = (0x0C * 4096) + 0x350 + 204,         // 50204
        NDGE_Pulse = (0x0C * 4096) + 0x350 + 205,               // 50205
        NDGE_Pupils = (0x0C * 4096) + 0x350 + 207,              // 50207
        NDGE_RespirationRate = (0x0C * 4096) + 0x350 + 208,     // 50208
        // Other NDG Medications added following the release of Appendix A
        NDGE_Bretylium = (0x0C * 4096) + 0x350 + 1145,          // 51145
        NDGE_LMW_Heparin = (0x0C * 4096) + 0x350 + 1148,        // 51148
        // Other NDG Procedures added following the release of Appendix B
        NDGE_Art_Access = (0x0C * 4096) + 0x350 + 1150,         // 51150
        NDGE_ChestXRay = (0x0C * 4096) + 0x350 + 1153,          // 51153
        NDGE_LabDraw = (0x0C * 4096) + 0x350 + 1154,            // 51154
        NDGE_AdvAir = (0x0C * 4096) + 0x350 + 1155,             // 51155
        NDGE_Ventillator = (0x0C * 4096) + 0x350 + 1157,        // 51157
        NDGE_PrecordialThump = (0x0C * 4096) + 0x350 + 1158,    // 51158
        NDGE_ShockImpedance = (0x0C * 4096) + 0x350 + 1160,     // 51160
        // 0xF000 - 0xFFFF (61440 - 65535)     Internal Use Only
        QRSSense = (0x000F << 12) + 0,
        InternalPacer = (0x000F << 12) + 1,
        ExternalPacer = (0x000F << 12) + 2,
        SaturationEntered = (0x000F << 12) + 3,
        SaturationCleared = (0x000F << 12) + 4,
        TestSync = (0x000F << 12) + 5,
        LeadsOnRegion = (0x000F << 12) + 6,
        LeadsOffRegion = (0x000F << 12) + 7,
        UserAnnotation = (0x000F << 12) + 8,
        CPRAnnotation = (0x000F << 12) + 9,
        ChestCompression = (0x000F << 12) + 10,
        Ventilation = (0x000F << 12) + 11,
        QRSSense_Internal = (0x000F << 12) + 12
    }
}
