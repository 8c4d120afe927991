/*
 * Exposes one read-only integer audio offset for device reports; COM callers cannot set it through
 * this interface.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DeviceReports.Abstract
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("7948482C-6735-4DAA-80BF-A1A3920495A2")]
    public interface IAudioSettings : ISettingsBag
    {
        int AudioOffset { get;}
    }
}
