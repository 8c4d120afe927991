/*
 * Settings for case and device files, holding a single integer switch for XML validation that is
 * persisted through the inherited ISettingsBag members.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ExporterPresets.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CaseAndDeviceFile.Abstract
{
    [ComVisible(true)]
    [Guid("734EE1BA-1424-4689-A7F9-E5CF3E47E854")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICaseAndDeviceFileSettings : ISettingsBag
    {
        int DisableXmlValidation { get; set; }
    }
}
