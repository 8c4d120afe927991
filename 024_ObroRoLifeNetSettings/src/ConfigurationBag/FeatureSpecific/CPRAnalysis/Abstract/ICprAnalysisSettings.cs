/*
 * Groups the CPR analysis settings. It has three nested sub-bags, for SAC thresholds, CPR report
 * configuration and True CPR configuration, plus report duration limits and flags. A fourth
 * sub-bag, IVDACSettings, is declared alongside but hidden from COM.
 */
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
        /// ComVisible(false) keeps this property out of the COM view of the interface, so only .NET
        /// callers see the VDAC settings.
        /// </summary>
        [ComVisible(false)]
        IVDACSettings VDACSettings { get; }
        /// <summary>
        /// Compatibility is a read-write string array; the same shape appears in
        /// IExporterPresetsSettingsBag.
        /// </summary>
        string[] Compatibility { get; set; }

        bool StopReportOnLastChestCompression { get; set; }
        bool IsVDACEnabledForEditing { get; set; }
        int IntervalTimeSpan { get; set; }
        int ReportDurationLimit { get; set; }
        bool ReportDurationLimitEnabled { get; set; }

        int ReportDurationLimitMin { get; set; }
        int ReportDurationLimitMax { get; set; }
    }

    /// <summary>
    /// Declared without Guid, ComVisible or InterfaceType attributes, unlike the other interfaces
    /// here.
    /// </summary>
    public interface IVDACSettings : ISettingsBag
    {
        VDACRefractoryPeriodValues VDACRefractoryPeriod { get; set; }
        VDACThresholdValues VDACLowerThreshold { get; set; }
        VDACThresholdValues VDACUpperThreshold { get; set; }
    }
}
