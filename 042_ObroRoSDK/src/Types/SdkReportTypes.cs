/*
 * Defines the COM-visible enumerations the SDK uses to describe report content and settings:
 * report kinds, sweep speed, temperature units, TrueCPR channels and patient selection, and
 * twelve-lead display, filter, format and lead arrangement. Each enum carries a fixed Guid and
 * ComVisible, so COM clients see one stable type identity, and every member has an explicit value
 * so its number does not shift if members are reordered. Two of the enums are Flags and can be
 * combined.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroRo.SDK.Types
{
    /// <summary>
    /// Indicates the type of report content that is being added
    /// </summary>
    [Guid("37C4E832-238B-4087-BF3C-5C55E94B00C7")]
    [ComVisible(true)]
    public enum SdkReportType
    {
        None                = 0,
        Defib               = 1,
        Pacer               = 2,
        SAS                 = 3,
        CPSS                = 4,
        Alarm               = 5,
        /// <summary>
        /// The leading underscore is needed because a C# identifier cannot begin with a digit.
        /// </summary>
        _12Lead             = 6,
        PrinterEvent        = 7,
        OperatorEvent       = 8,
        FirstWaveform       = 9,
        AbstractLog         = 10,
        Continuous          = 11,
        Summary             = 12,
        TestLog             = 13,
        SpecialContin       = 14,
        AnalysisStopped     = 15,
        TrendData           = 16,
        AudioOnly           = 17,
        TrueCPR             = 18,
        TrueCPR_System      = 19
    }
    [Guid("F803A354-BD9C-4A0C-9A2E-99F90DDFDE41")]
    [ComVisible(true)]
    public enum SdkSweepSpeed
    {
        MmPerSecond25       =  0,
        MmPerSecond50       =  1,
    }

    [Guid("80902A6D-13F6-48C2-B11C-7DF6D16F0BF5")]
    [ComVisible(true)]
    public enum SdkTemperatureUnits
    {
        Celsius                 =   0,
        Fahrenheit              =   1
    }

    /// <summary>
    /// Members are separate bits, so CompressionDepth | CompressionRate gives 6, and Unknown (0)
    /// means no channel bit is set.
    /// </summary>
    [Flags]
    [Guid("0F564C9C-F925-4A87-8D80-69A3C4B5189A")]
    [ComVisible(true)]
    public enum SdkTrueCPRChannels
    {
        Unknown                 =   0,
        CompressionDepth        =   2,
        CompressionRate         =   4
    }

    [Guid("6BEFF9D6-51EF-4F10-847C-10E2B87AE062")]
    [ComVisible(true)]
    public enum SdkTrueCPRDefaultPatient
    {
        None                    =  0,
        All                     =  1,
        AllNew                  =  2,
        MostRecent              =  3
    }

    /// <summary>
    /// Interpretation | Justification gives 6, so both can be shown at once; None (0) clears both
    /// bits.
    /// </summary>
    [Flags]
    [Guid("E3B89AC5-EFB2-4585-9F2A-B5A7E24F714F")]
    [ComVisible(true)]
    public enum SdkTwelveLeadDispayOptions
    {
        None                    =  0,
        Interpretation          =  2,
        Justification           =  4
    }

    [Guid("02656150-2D05-483C-81B8-3964C968D283")]
    [ComVisible(true)]
    public enum SdkTwelveLeadFilter
    {
        Diagnostic              =  0,
        ModifiedDiagnostic      =  1
    }

    [Guid("C8864514-BD67-4845-B7D1-DA80FBA25D40")]
    [ComVisible(true)]
    public enum SdkTwelveLeadFormat
    {
        TwelveLeadFormat3Channel     =  0,
        TwelveLeadFormat4Channel     =  1,
        TwelveLeadFormat12Channel    =  2,
        TwelveLeadMeasurementMatrix  =  3
    }

    [Guid("4CDE37C5-78E8-4E47-A9CB-CE32E2D65A7B")]
    [ComVisible(true)]
    public enum SdkTwelveLeadType
    {
        Standard   = 0,
        Cabrera    = 1
    }
}
