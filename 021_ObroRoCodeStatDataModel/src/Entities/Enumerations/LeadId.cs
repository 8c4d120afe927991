/*
 * Lead and channel ids with fixed numbers rather than a sequence; members are listed out of
 * numeric order, and the values used fall in 1 to 85 and 220 to 255, with gaps.
 */
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("6EF8476D-ED42-45B8-B375-CB9CC7EA23C9")]
    [ComVisible(true)]
    public enum LeadId
    {
        Unspecified = 0,
        I = 1,
        II = 2,
        V1 = 3,
        V2 = 4,
        V3 = 5,
        V4 = 6,
        V5 = 7,
        V6 = 8,
        V7 = 9,
        /// <summary>
        /// C takes 26 and III takes 61, so the values 10 to 25 and 27 to 60 name no lead.
        /// </summary>
        C = 26,
        III = 61,
        AVR = 62,
        AVL = 63,
        AVF = 64,
        MinusAVR = 65,
        V8 = 66,
        V9 = 67,
        V8R = 68,
        V9R = 69,
        D = 70,
        A = 71,
        J = 72,
        ExternalPacing = 74,
        A1 = 75,
        A2 = 76,
        A3 = 77,
        A4 = 78,
        V8Cal = 79,
        V9Cal = 80,
        V8RCal = 81,
        V9RCal = 82,
        DCal = 83,
        ACal = 84,
        JCal = 85,
        SpO2Bipolar = 233,
        VLeadGeneric = 239,
        ContinuousAudio = 247,
        CO2 = 248,
        SpO2Unipolar = 249,
        NIBP = 250,
        /// <summary>
        /// Impedance is 246, between ContinuousAudio at 247 and its own components at 236 and 237,
        /// so listing order differs from numeric order here.
        /// </summary>
        Impedance = 246,
        ImpedanceResistiveComponent = 237,
        ImpedanceReactiveComponent = 236,
        PatientCommonModeVoltage = 235,
        SpO2PlethBar = 234,
        /// <summary>
        /// PaddlesGeneric sits at 73 among the low ids, apart from the other paddle types at 220,
        /// 238 and 252 to 255.
        /// </summary>
        PaddlesGeneric = 73,
        PaddlesRosetta = 220,
        PaddlesSterilizable = 238,
        PaddlesTestLoad = 252,
        PaddlesInternal = 253,
        PaddlesQuickCombo = 254,
        PaddlesHard = 255,
        TrueCPRCompressionDepth = 221,
        TrueCPRCompressionForce = 222,
        TrueCPRXChestHeight = 223,
        TrueCPRHomeChestHeight = 224,
        /// <summary>
        /// TemperatureSkin through TemperatureTemp, 227 to 232, share their numbers with the
        /// TemperatureLead members.
        /// </summary>
        TemperatureSkin = 227,
        TemperatureRectal = 228,
        TemperatureBladder = 229,
        TemperatureNaso = 230,
        TemperatureEsoph = 231,
        TemperatureTemp = 232,
        /// <summary>
        /// These seven members share their numbers with IPLead: 240 to 245 and 251.
        /// </summary>
        InvasivePressureLAP = 240,
        InvasivePressureICP = 241,
        InvasivePressureCVP = 242,
        InvasivePressurePA = 243,
        InvasivePressureArt = 244,
        InvasivePressureIP2 = 245,
        InvasivePressureIP1 = 251,
    }
}
