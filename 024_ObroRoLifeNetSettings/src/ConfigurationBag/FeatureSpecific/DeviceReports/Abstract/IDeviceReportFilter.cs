/*
 * Pairs a read-only FilterType with a settable Filter_ID, so the filter chosen for a kind can
 * change but its kind cannot.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DeviceReports.Abstract
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("CDCBEA29-3412-46DA-A4B8-8092CD426CF5")]
    public interface IDeviceReportFilter
    {
        FilterType  Type { get;}
        Filter_ID FilterId { get;set;}
    }
}
