/*
 * Download wizard settings: default tracking report ids as a string array and a bool for automatic
 * wizard start.
 */
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DownloadWizard.Abstract
{
    [ComVisible(true)]
    [Guid("D3507881-651E-4C34-8E2D-5C38CD2034F8")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDownloadWizardSettings:ISettingsBag
    {
        string[] DefaultWizardTrackingReportsIds { get; set; }

        bool IsDownloadWizardAutoStartEnabled { get; set; }
    }
}
