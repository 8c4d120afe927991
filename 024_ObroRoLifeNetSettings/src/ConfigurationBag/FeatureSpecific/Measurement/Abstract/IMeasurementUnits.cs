/*
 * Holds one int, DepthUseEnglishUnits, that chooses the unit system for depth values and is
 * persisted via ISettingsBag.
 */
using System;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Measurement.Abstract
{
    [ComVisible(true)]
    [Guid("7A67FD3C-80F8-4f7a-AB91-767A84716A47")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IMeasurementUnits : ISettingsBag
    {
        int DepthUseEnglishUnits { get; set; }
    }
}
