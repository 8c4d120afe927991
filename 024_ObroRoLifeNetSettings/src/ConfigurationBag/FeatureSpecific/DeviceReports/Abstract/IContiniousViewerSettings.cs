/*
 * Holds two settable flags for the continuous viewer, ZEnable and ZPreShockOnly, through a dual
 * interface that clients can bind early or late.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DeviceReports.Abstract
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("3DDE6D78-6287-4BCD-A88C-ADEBC53E14F1")]
    public interface IContiniousViewerSettings : ISettingsBag
    {
        bool ZEnable { get;set;}
        bool ZPreShockOnly { get;set;}
    }
}
