/*
 * Holds upper and lower integer pairs for CPR ratio, compression and ventilation metrics,
 * including prompted variants. ICprConfigurationSettings hands it out through its
 * CprConfigurationHelper property. Being IUnknown-only, it is reached by vtable, not through
 * IDispatch.
 */
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis.Abstract
{
    [ComVisible(true)]
    [Guid("C88679D6-EE77-49A9-8ADF-65A6F4F49200")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICprConfigurationHelper : ISettingsBag
    {
        /// <summary>
        /// Every Upper/Lower pair here has a Max/Min pair of the same metric in
        /// ICprConfigurationSettings, for example CPRRatioMax and CPRRatioMin.
        /// </summary>
        int CPRRatioUpper { get; set; }
        int CPRRatioLower { get; set; }

        int PromptedCPRRatioUpper { get; set; }
        int PromptedCPRRatioLower { get; set; }

        int CompressionsRatioUpper { get; set; }
        int CompressionsRatioLower { get; set; }

        int PromptedCompressionsRatioUpper { get; set; }
        int PromptedCompressionsRatioLower { get; set; }

        int CompressionRateUpper { get; set; }
        int CompressionRateLower { get; set; }

        int CompressionsMinuteUpper { get; set; }
        int CompressionsMinuteLower { get; set; }

        int VentilationRateUpper { get; set; }
        int VentilationRateLower { get; set; }

        int VentilationsMinuteUpper { get; set; }
        int VentilationsMinuteLower { get; set; }
    }
}
