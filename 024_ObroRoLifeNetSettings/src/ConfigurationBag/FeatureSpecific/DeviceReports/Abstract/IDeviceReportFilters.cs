/*
 * Gives report filters keyed by FilterType: the default member (DispId 0) takes a FilterType
 * rather than an index, Count is DispId 1, and DispId -4 supplies the standard COM enumerator.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DeviceReports.Abstract
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("D1CCC779-85CA-402E-A382-AD17854F7352")]
    public interface IDeviceReportFilters : ISettingsBag
    {
        [DispId(0)]
        IDeviceReportFilter this[FilterType filterType] {get;}

        [DispId(-4)]
        new System.Collections.IEnumerator GetEnumerator();

        [DispId(1)]
        int Count { get;}
    }
}
