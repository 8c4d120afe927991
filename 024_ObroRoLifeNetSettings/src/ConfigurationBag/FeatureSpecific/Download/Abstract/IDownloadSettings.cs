/*
 * Download settings with one bool switch, IsTransferToDTDataEnabled, persisted through the
 * inherited ISettingsBag members.
 */
using System;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Download.Abstract
{
    [ComVisible(true)]
    [Guid("4217C67C-2155-41B5-9F90-E39E66BC198B")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDownloadSettings : ISettingsBag
    {
        bool IsTransferToDTDataEnabled { get; set; }
    }
}
