/*
 * Names the fields an event can carry, each numbered as (family << 8) + index: the high byte picks
 * a family and the low byte a field within it. The families are 0 defib, 1 analysis, 2 CPSS, 3
 * alarm, 4 12-lead, 5 annotation and some LIFEPAK 15 log fields, 6 vitals, 7 data transfer, 8 free
 * form, 9 impedance, 0xA and 0xB further log fields, 0xC TrueCPR, 0xFE monitor and 0xFF shared.
 * The enum is exposed to COM under a fixed GUID. Its default value 0 is Defib_Energy, not None.
 */
using System.Runtime.InteropServices;

namespace ObroRo.SDK.Types
{
    [ComVisible(true)]
    [Guid("7C9A075B-8F11-4850-B3F6-A4781A2F9057")]
    public enum SdkEventValue
    {
        /// <summary>
        /// None is 0xFFFF, whose high byte 0xFF is the shared family. Its low byte 0xFF lies above
        /// the shared indexes 0x01–0x0B, so it clashes with no member.
        /// </summary>
        None = 0xffff,
        // Defib Event Values
        Defib_Energy = (0x0000 << 8) + 0x00,
        Defib_PaddleType = (0x0000 << 8) + 0x01,
        Defib_SyncModeStatus = (0x0000 << 8) + 0x02,
        Defib_PostShockSampleNumber = (0x0000 << 8) + 0x03,
        Defib_PostShockTime = (0x0000 << 8) + 0x04,
        Defib_WaveformType = (0x0000 << 8) + 0x05,
        Defib_SASEventLink = (0x0000 << 8) + 0x06,
        Defib_DeliverStatus = (0x0000 << 8) + 0x07,
        Defib_VoltageCompImpedance = (0x0000 << 8) + 0x08,
        Defib_DynamicImpedance = (0x0000 << 8) + 0x09,
        Defib_GeneralImpedance_Lead = (0x0000 << 8) + 0x0A,
        Defib_GeneralImpedance_Type = (0x0000 << 8) + 0x0B,
        Defib_GeneralImpedance_Frequency = (0x0000 << 8) + 0x0C,
        Defib_GeneralImpedance_Value = (0x0000 << 8) + 0x0D,
        // SAS (SMART analysis) Event Values
        SAS_SegmentNumber = (0x0001 << 8) + 0x00,
        SAS_DefibEventLink = (0x0001 << 8) + 0x02,
        SAS_Result = (0x0001 << 8) + 0x03,
        SAS_Histo1 = (0x0001 << 8) + 0x04,
        SAS_Histo2 = (0x0001 << 8) + 0x05,
        SAS_AveFreq = (0x0001 << 8) + 0x06,
        SAS_AveAmp = (0x0001 << 8) + 0x07,
        SAS_Rate = (0x0001 << 8) + 0x08,
        SAS_PrNum = (0x0001 << 8) + 0x09,
        SAS_PrNumLim = (0x0001 << 8) + 0x0A,
        SAS_NrNum = (0x0001 << 8) + 0x0B,
        SAS_NrNumLim = (0x0001 << 8) + 0x0C,
        // CPSS Event Values
        CPSS_Outcome = (0x0002 << 8) + 0x00,
        // Alarm Event Values
        PatientAlarm_LimitHigh = (0x0003 << 8) + 0x00,
        /// <summary>
        /// The alarm family starts at 0x300 = 768 and holds three fields, 768–770.
        /// </summary>
        PatientAlarm_LimitLow = (0x0003 << 8) + 0x01,
        PatientAlarm_Lead = (0x0003 << 8) + 0x02,
        // 12Lead Event Values
        _12Lead_OverrideActive = (0x0004 << 8) + 0x00,
        /// <summary>
        /// The 12-lead family starts at 0x400 = 1024 and runs without gaps to 1038.
        /// </summary>
        _12Lead_HeartRate = (0x0004 << 8) + 0x01,
        _12Lead_PR = (0x0004 << 8) + 0x02,
        _12Lead_QRS = (0x0004 << 8) + 0x03,
        _12Lead_QT = (0x0004 << 8) + 0x04,
        _12Lead_QTc = (0x0004 << 8) + 0x05,
        _12Lead_P_Axis = (0x0004 << 8) + 0x06,
        _12Lead_QRS_Axis = (0x0004 << 8) + 0x07,
        _12Lead_T_Axis = (0x0004 << 8) + 0x08,
        _12Lead_P_Onset = (0x0004 << 8) + 0x09,
        _12Lead_P_Offset = (0x0004 << 8) + 0x0A,
        _12Lead_QRS_Onset = (0x0004 << 8) + 0x0B,
        _12Lead_QRS_Offset = (0x0004 << 8) + 0x0C,
        _12Lead_T_Offset = (0x0004 << 8) + 0x0D,
        _12Lead_LossyCompressed = (0x0004 << 8) + 0x0E,
        // Annotation Event Values
        Annotation_Text = (0x0005 << 8) + 0x00,
        //  LIFEPAK 15 Event Log Event Values
        DisableEventBehavior = (0x0005 << 8) + 0x01,
        /// <summary>
        /// These log fields share family 5 with Annotation_Text (1280) and take indexes 1–5
        /// (1281–1285).
        /// </summary>
        Annotation_CPR_Specific_1 = (0x0005 << 8) + 0x02,
        Annotation_CPR_Specific_2 = (0x0005 << 8) + 0x03,
        Annotation_CPR_Specific_3 = (0x0005 << 8) + 0x04,
        Annotation_AutomaticallyCreated = (0x0005 << 8) + 0x05,
        // Vitals Event Values
        Vitals_Internal_FirstVital = (0x0006 << 8) + 0,	// same value as Vitals_HeartRate
        Vitals_HeartRate = (0x0006 << 8) + 0,
        Vitals_SPO2_Saturation = (0x0006 << 8) + 1,
        Vitals_SPO2_PulseRate = (0x0006 << 8) + 2,
        Vitals_CO2 = (0x0006 << 8) + 3,
        Vitals_RespRate = (0x0006 << 8) + 4,
        Vitals_NIBP_Systolic = (0x0006 << 8) + 5,
        Vitals_NIBP_Diastolic = (0x0006 << 8) + 6,
        Vitals_NIBP_Mean = (0x0006 << 8) + 7,
        Vitals_NIBP_PulseRate = (0x0006 << 8) + 8,
        Vitals_IP1_Lead = (0x0006 << 8) + 9,
        Vitals_IP1_SubsystemStatus = (0x0006 << 8) + 10,
        Vitals_IP1_Systolic = (0x0006 << 8) + 11,
        Vitals_IP1_SystolicStatus = (0x0006 << 8) + 12,
        Vitals_IP1_Diastolic = (0x0006 << 8) + 13,
        Vitals_IP1_DiastolicStatus = (0x0006 << 8) + 14,
        Vitals_IP1_Mean = (0x0006 << 8) + 15,
        Vitals_IP1_MeanStatus = (0x0006 << 8) + 16,
        Vitals_IP1_PulseRate = (0x0006 << 8) + 17,
        Vitals_IP1_PulseRateStatus = (0x0006 << 8) + 18,
        Vitals_IP2_Lead = (0x0006 << 8) + 19,
        Vitals_IP2_SubsystemStatus = (0x0006 << 8) + 20,
        Vitals_IP2_Systolic = (0x0006 << 8) + 21,
        Vitals_IP2_SystolicStatus = (0x0006 << 8) + 22,
        Vitals_IP2_Diastolic = (0x0006 << 8) + 23,
        Vitals_IP2_DiastolicStatus = (0x0006 << 8) + 24,
        Vitals_IP2_Mean = (0x0006 << 8) + 25,
        Vitals_IP2_MeanStatus = (0x0006 << 8) + 26,
        Vitals_IP2_PulseRate = (0x0006 << 8) + 27,
        Vitals_IP2_PulseRateStatus = (0x0006 << 8) + 28,
        /// <summary>
        /// Indexes 29–36 (1565–1572) have no member. Stepping from FirstVital to LastVital
        /// therefore meets eight numbers that Enum.IsDefined rejects.
        /// </summary>
        Vitals_Paddles_Type = (0x0006 << 8) + 37,
        Vitals_Paddles_Impedance = (0x0006 << 8) + 38,
        Vitals_Paddles_ZeroOhmCal = (0x0006 << 8) + 39,
        Vitals_Paddles_300OhmCal = (0x0006 << 8) + 40,
        Vitals_PulseRate = (0x0006 << 8) + 41,
        Vitals_PulseRate_Mode = (0x0006 << 8) + 42,
        Vitals_FICO2 = (0x0006 << 8) + 43,
        Vitals_AmbientPressure = (0x0006 << 8) + 44,
        Vitals_ST_Most_Prominent_Lead = (0x0006 << 8) + 45,
        /// <summary>
        /// The ST fields repeat in blocks of six per lead from index 46: Lead_ID, AVM, Mean, End,
        /// JPoint, Baseline. Field k (0–5) of lead n sits at index 46 + 6(n − 1) + k. For example,
        /// Vitals_ST_Mean_3 is at 46 + 12 + 2 = 60, giving the value 1536 + 60 = 1596.
        /// </summary>
        Vitals_ST_Lead_ID_1 = (0x0006 << 8) + 46,
        Vitals_ST_AVM_1 = (0x0006 << 8) + 47,
        Vitals_ST_Mean_1 = (0x0006 << 8) + 48,
        Vitals_ST_End_1 = (0x0006 << 8) + 49,
        Vitals_ST_JPoint_1 = (0x0006 << 8) + 50,
        Vitals_ST_Baseline_1 = (0x0006 << 8) + 51,
        Vitals_ST_Lead_ID_2 = (0x0006 << 8) + 52,
        Vitals_ST_AVM_2 = (0x0006 << 8) + 53,
        Vitals_ST_Mean_2 = (0x0006 << 8) + 54,
        Vitals_ST_End_2 = (0x0006 << 8) + 55,
        Vitals_ST_JPoint_2 = (0x0006 << 8) + 56,
        Vitals_ST_Baseline_2 = (0x0006 << 8) + 57,
        Vitals_ST_Lead_ID_3 = (0x0006 << 8) + 58,
        Vitals_ST_AVM_3 = (0x0006 << 8) + 59,
        Vitals_ST_Mean_3 = (0x0006 << 8) + 60,
        Vitals_ST_End_3 = (0x0006 << 8) + 61,
        Vitals_ST_JPoint_3 = (0x0006 << 8) + 62,
        Vitals_ST_Baseline_3 = (0x0006 << 8) + 63,
        Vitals_ST_Lead_ID_4 = (0x0006 << 8) + 64,
        Vitals_ST_AVM_4 = (0x0006 << 8) + 65,
        Vitals_ST_Mean_4 = (0x0006 << 8) + 66,
        Vitals_ST_End_4 = (0x0006 << 8) + 67,
        Vitals_ST_JPoint_4 = (0x0006 << 8) + 68,
        Vitals_ST_Baseline_4 = (0x0006 << 8) + 69,
        Vitals_ST_Lead_ID_5 = (0x0006 << 8) + 70,
        Vitals_ST_AVM_5 = (0x0006 << 8) + 71,
        Vitals_ST_Mean_5 = (0x0006 << 8) + 72,
        Vitals_ST_End_5 = (0x0006 << 8) + 73,
        Vitals_ST_JPoint_5 = (0x0006 << 8) + 74,
        Vitals_ST_Baseline_5 = (0x0006 << 8) + 75,
        Vitals_ST_Lead_ID_6 = (0x0006 << 8) + 76,
        Vitals_ST_AVM_6 = (0x0006 << 8) + 77,
        Vitals_ST_Mean_6 = (0x0006 << 8) + 78,
        Vitals_ST_End_6 = (0x0006 << 8) + 79,
        Vitals_ST_JPoint_6 = (0x0006 << 8) + 80,
        Vitals_ST_Baseline_6 = (0x0006 << 8) + 81,
        Vitals_ST_Lead_ID_7 = (0x0006 << 8) + 82,
        Vitals_ST_AVM_7 = (0x0006 << 8) + 83,
        Vitals_ST_Mean_7 = (0x0006 << 8) + 84,
        Vitals_ST_End_7 = (0x0006 << 8) + 85,
        Vitals_ST_JPoint_7 = (0x0006 << 8) + 86,
        Vitals_ST_Baseline_7 = (0x0006 << 8) + 87,
        Vitals_ST_Lead_ID_8 = (0x0006 << 8) + 88,
        Vitals_ST_AVM_8 = (0x0006 << 8) + 89,
        Vitals_ST_Mean_8 = (0x0006 << 8) + 90,
        Vitals_ST_End_8 = (0x0006 << 8) + 91,
        Vitals_ST_JPoint_8 = (0x0006 << 8) + 92,
        Vitals_ST_Baseline_8 = (0x0006 << 8) + 93,
        Vitals_ST_Lead_ID_9 = (0x0006 << 8) + 94,
        Vitals_ST_AVM_9 = (0x0006 << 8) + 95,
        Vitals_ST_Mean_9 = (0x0006 << 8) + 96,
        Vitals_ST_End_9 = (0x0006 << 8) + 97,
        Vitals_ST_JPoint_9 = (0x0006 << 8) + 98,
        Vitals_ST_Baseline_9 = (0x0006 << 8) + 99,
        Vitals_ST_Lead_ID_10 = (0x0006 << 8) + 100,
        Vitals_ST_AVM_10 = (0x0006 << 8) + 101,
        Vitals_ST_Mean_10 = (0x0006 << 8) + 102,
        Vitals_ST_End_10 = (0x0006 << 8) + 103,
        Vitals_ST_JPoint_10 = (0x0006 << 8) + 104,
        Vitals_ST_Baseline_10 = (0x0006 << 8) + 105,
        Vitals_ST_Lead_ID_11 = (0x0006 << 8) + 106,
        Vitals_ST_AVM_11 = (0x0006 << 8) + 107,
        Vitals_ST_Mean_11 = (0x0006 << 8) + 108,
        Vitals_ST_End_11 = (0x0006 << 8) + 109,
        Vitals_ST_JPoint_11 = (0x0006 << 8) + 110,
        Vitals_ST_Baseline_11 = (0x0006 << 8) + 111,
        Vitals_ST_Lead_ID_12 = (0x0006 << 8) + 112,
        Vitals_ST_AVM_12 = (0x0006 << 8) + 113,
        Vitals_ST_Mean_12 = (0x0006 << 8) + 114,
        Vitals_ST_End_12 = (0x0006 << 8) + 115,
        Vitals_ST_JPoint_12 = (0x0006 << 8) + 116,
        Vitals_ST_Baseline_12 = (0x0006 << 8) + 117,
        /// <summary>
        /// The ST blocks end at index 117; the remaining vitals run without gaps from 118 to 126.
        /// </summary>
        Vitals_SpCO = (0x0006 << 8) + 118,
        Vitals_SpMet = (0x0006 << 8) + 119,
        Vitals_SpMet_BaseValue = (0x0006 << 8) + 120,
        Vitals_Temperature1 = (0x0006 << 8) + 121,
        Vitals_Temperature1_Lead = (0x0006 << 8) + 122,
        Vitals_Temperature1_SubsystemStatus = (0x0006 << 8) + 123,
        Vitals_Temperature2 = (0x0006 << 8) + 124,
        Vitals_Temperature2_Lead = (0x0006 << 8) + 125,
        Vitals_Internal_LastVital = (0x0006 << 8) + 126,   // same value as Vitals_Temperature2_SubsystemStatus
        Vitals_Temperature2_SubsystemStatus = (0x0006 << 8) + 126,
        // Data Transfer Event Values
        DataTransfer_Text = (0x0007 << 8) + 0x00,
        // FreeFormData Event Values
        FreeForm_Associate = (0x0008 << 8) + 0x00,
        // Impedance Eventvalues
        Impedance_Value = (0x0009 << 8) + 0x00,
        /// <summary>
        /// Impedance fields run from 2304 (Impedance_Value, index 0) to 2312 (Impedance_Source2).
        /// </summary>
        Impedance_AbsEventID = (0x0009 << 8) + 0x01,
        Impedance_Lead = (0x0009 << 8) + 0x02,
        Impedance_Type = (0x0009 << 8) + 0x03,
        Impedance_Frequency = (0x0009 << 8) + 0x04,
        Impedance_Value1 = (0x0009 << 8) + 0x05,
        Impedance_Source1 = (0x0009 << 8) + 0x06,
        Impedance_Value2 = (0x0009 << 8) + 0x07,
        Impedance_Source2 = (0x0009 << 8) + 0x08,
        // LIFEPAK 15 Event Log Event Values
        ExternalPower_Type = (0x000A << 8) + 0x00,
        ExternalPower_Status = (0x000A << 8) + 0x01,
        ExternalPower_Text = (0x000A << 8) + 0x02,
        /// <summary>
        /// In family 0xA (2560), the high nibble of the index splits the subgroups: 0x0x external
        /// power, 0x1x metronome, 0x20, 0x3x advisory thresholds, and 0x40–0x49. For example,
        /// CPRMetronome_CompressionsPerCPRInterval is 2560 + 0x10 = 2576.
        /// </summary>
        CPRMetronome_CompressionsPerCPRInterval = (0x000A << 8) + 0x10,
        CPRMetronome_VentillationsPerCPRInterval = (0x000A << 8) + 0x11,
        CPRMetronome_VentPauseDuration = (0x000A << 8) + 0x12,
        CPRMetronome_Age = (0x000A << 8) + 0x13,
        CPRMetronome_Airway = (0x000A << 8) + 0x14,
        /// <summary>
        /// SdkEventType also has a member with this name but a different number: 0x307D there,
        /// 0xA20 = 2592 here. A cast between the two enums keeps the number, not the name.
        /// </summary>
        CancelInitCPRTime = (0x000A << 8) + 0x20,
        PatientAdvisory_SpCO_Threshold = (0x000A << 8) + 0x30,
        PatientAdvisory_SpMet_Threshold = (0x000A << 8) + 0x31,
        ReplaceBatteryX_BatteryNumber = (0x000A << 8) + 0x40,
        AccessoryLowBatteryDetected = (0x000A << 8) + 0x41,
        AccessoryIdentification = (0x000A << 8) + 0x42,
        ButtonID = (0x000A << 8) + 0x43,
        CPRDetectionCapabilities = (0x000A << 8) + 0x44,
        TimerDurationDays = (0x000A << 8) + 0x45,
        RosettaShockIndex = (0x000A << 8) + 0x46,
        RosettaResearchData = (0x000A << 8) + 0x47,
        LanguageRegion = (0x000A << 8) + 0x48,
        ElectrodeID = (0x000A << 8) + 0x49,
        /// <summary>
        /// Family 0xB starts at 2816 and holds five fields, 2816–2820.
        /// </summary>
        VehicleID = (0x000B << 8) + 0x00,
        Destination = (0x000B << 8) + 0x01,
        Medication_Dosage = (0x000B << 8) + 0x02,
        Medication_Route = (0x000B << 8) + 0x03,
        Procedure_AttemptCount = (0x000B << 8) + 0x04,
        // TrueCPR Event Values 0xC00 - 0xC0F
        TrueCPR_HighLevelState = (0x00000C << 8) + 0x00,        // 3072
        /// <summary>
        /// SdkEventType has a member with the same name at 0x6008; this one is 3073.
        /// </summary>
        TrueCPR_ServiceCode = (0x00000C << 8) + 0x01,           // 3073
        TrueCPR_VoltageTemperature = (0x00000C << 8) + 0x02,    // 3074
        TrueCPR_ModuleType = (0x00000C << 8) + 0x03,            // 3075
        TrueCPR_Priority = (0x00000C << 8) + 0x04,              // 3076
        TrueCPR_LogIndex = (0x00000C << 8) + 0x05,              // 3077
        TrueCPR_RTCAccessState = (0x00000C << 8) + 0x06,        // 3078
        TrueCPR_MainLoopOverrunTimeNumber = (0x00000C << 8) + 0x07, // 3079
        TrueCPR_FailedDataByte = (0x00000C << 8) + 0x08,        // 3080
        TrueCPR_USBMode = (0x00000C << 8) + 0x09,               // 3081
        TrueCPR_FileIdAndLineNumber = (0x00000C << 8) + 0x0A,   // 3082
        TrueCPR_POSTSuccessFlags = (0x00000C << 8) + 0x0B,      // 3083
        TrueCPR_BatteryVoltage = (0x00000C << 8) + 0x0C,        // 3084
        TrueCPR_OOPReasonFlags = (0x00000C << 8) + 0x0D,        // 3085
        TrueCPR_DSPRecoveryAttemptReason = (0x00000C << 8) + 0x0E, // 3086
        TrueCPR_UnknownEventValue = (0x00000C << 8) + 0x0F,     // 3087
        // Monitor Event Values                                 Event Values 0xFE00 - 0xFEFF (65024 - 65279)
        LeadChange_Region = (0x00FE << 8) + 0x00,               // 65024
        LeadChange_Lead = (0x00FE << 8) + 0x01,                 // 65025
        Gain_Value = (0x00FE << 8) + 0x02,                      // 65026
        FreqResponse_Type = (0x00FE << 8) + 0x03,               // 65027
        IPLabelChange_Lead = (0x00FE << 8) + 0x04,              // 65028
        IPLabelChange_Channel = (0x00FE << 8) + 0x05,           // 65029
        TemperatureLabelChange_Lead = (0x00FE << 8) + 0x06,     // 65030
        TemperatureLabelChange_Channel = (0x00FE << 8) + 0x07,  // 65031
        ServiceFaultCode_Code = (0x00FE << 8) + 0x10,           // 65040
        ServiceFaultCode_Aux = (0x00FE << 8) + 0x11,            // 65041
        // QRSSense Event Values
        Shared_SampleNumber = (0x00ff << 8) + 0x01,
        Shared_RegionNumber = (0x00ff << 8) + 0x02,
        Shared_SequenceNumber = (0x00ff << 8) + 0x03,
        Shared_PaceRate = (0x00ff << 8) + 0x04,
        Shared_PaceCurrent = (0x00ff << 8) + 0x05,
        Shared_PaceMode = (0x00ff << 8) + 0x06,
        Shared_SyncMode = (0x00ff << 8) + 0x07,
        Shared_QRSSensingLead = (0x00ff << 8) + 0x08,
        Shared_InternalPacerDetectionLead = (0x00FF << 8) + 0x09,
        Shared_PaceSpikesInWaveform = (0x00FF << 8) + 0x0a,
        Shared_RemoteSyncMode = (0x00FF << 8) + 0x0b
    }
}
