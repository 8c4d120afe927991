/*
 * Holds one integer retrieval value for a DeviceType; the device type is read-only, and only Value
 * can be changed.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract
{
    [Guid("37A087CE-5A27-4ACC-BE18-0BD93C76FD30")]
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRetrievalDefault
    {
        DeviceType DeviceType { get;}
        int Value { get; set;}
    }
}
