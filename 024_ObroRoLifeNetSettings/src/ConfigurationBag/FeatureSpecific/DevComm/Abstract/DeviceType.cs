/*
 * Names device kinds with explicit values, Unknown 0, LP12 1 and LP500 2, and is the type of
 * IRetrievalDefault.DeviceType.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract
{
    [ComVisible(true), Guid("05FFCE85-04C4-4E06-BBD3-47BE0B8FBA80")]
    public enum DeviceType
    {
        Unknown = 0,
        LP12 = 1,
        LP500 = 2
    }
}
