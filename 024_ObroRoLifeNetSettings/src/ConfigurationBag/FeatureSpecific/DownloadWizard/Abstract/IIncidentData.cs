/*
 * Configures one incident data item: the Mandatory flag, the integer Filter and the Label are
 * settable, while the IncidentDataEnum identifying the item is read-only.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DownloadWizard.Abstract
{
    [Guid("C8D62846-1DC6-4590-A2D8-48F8B3BA55A1")]
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IIncidentData: ISettingsBag
    {
        bool Mandatory { get; set;}
        int Filter { get; set;}
        string Label { get; set;}
        IncidentDataEnum Enumeration { get;}
    }
}
