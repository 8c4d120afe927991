using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using System.Runtime.InteropServices;
using System;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis.Abstract
{
    [ComVisible(true)]
    [Guid("9FFE0757-923B-4464-B48D-C9464693281A")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICprAnalysisSettings : ISettingsBag
    {
        ISacSettings SacSettings { get; }
        ICprConfigurationSettings CprConfiguration { get; }
        ITrueCprConfigurationSettings TrueCprConfiguration { get; }
        /// <summary>
        /// Hidden from COM, so only managed code can read or set VDAC values.
        /// </summary>
        [ComVisible(false)]
        IVDACSettings VDACSettings { get; }
        /// <summary>
        /// The string array crosses COM as a SAFEARRAY of BSTR. Assign a whole new array to change
        /// it.
        /// </summary>
        string[] Compatibility { get; set; }

        bool StopReportOnLastChestCompression { get; set; }
        bool IsVDACEnabledForEditing { get; set; }
        int IntervalTimeSpan { get; set; }
        int ReportDurationLimit { get; set; }
        bool ReportDurationLimitEnabled { get; set; }

        /// <summary>
        /// Plain settable ints. Nothing in this interface ties them to ReportDurationLimit.
        /// </summary>
        int ReportDurationLimitMin { get; set; }
        int ReportDurationLimitMax { get; set; }
    }

    /// <summary>
    /// The stored number is the position from 0 to 3, not a time. A stored 2 is
    /// RefractoryPeriod1Sec5.
    /// </summary>
    public enum VDACRefractoryPeriodValues
    {
        RefractoryPeriod0Sec5 = 0,
        RefractoryPeriod1Sec = 1,
        RefractoryPeriod1Sec5 = 2,
        RefractoryPeriod2Sec = 3,
    }

    /// <summary>
    /// The stored number is the position from 0 to 10. The threshold itself is carried only by the
    /// member name.
    /// </summary>
    public enum VDACThresholdValues
    {
        Co2Threshold0MmHg5  = 0,
        Co2Threshold1MmHg5  = 1,
        Co2Threshold2MmHg5  = 2,
        Co2Threshold3MmHg5  = 3,
        Co2Threshold4MmHg5  = 4,
        Co2Threshold5MmHg5  = 5,
        Co2Threshold6MmHg5  = 6,
        Co2Threshold7MmHg5  = 7,
        Co2Threshold8MmHg5  = 8,
        Co2Threshold9MmHg5  = 9,
        Co2Threshold10MmHg5 = 10,
    }

    /// <summary>
    /// Not marked ComVisible, and reached only through the hidden VDACSettings property.
    /// </summary>
    public interface IVDACSettings : ISettingsBag
    {
        VDACRefractoryPeriodValues VDACRefractoryPeriod { get; set; }
        VDACThresholdValues VDACLowerThreshold { get; set; }
        VDACThresholdValues VDACUpperThreshold { get; set; }
    }
}
