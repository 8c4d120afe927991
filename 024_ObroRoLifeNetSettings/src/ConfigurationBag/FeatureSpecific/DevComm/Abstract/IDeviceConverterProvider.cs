/*
 * Maps a short device name and a short data format to a converter name, returned as a string
 * through COM.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("2BE75680-1B7B-406C-A411-CCE866DD3455")]
    public interface IDeviceConverterProvider
    {
        string ProvideConverterName(string shortDeviceName, string shorDataFormat);
    }
}
