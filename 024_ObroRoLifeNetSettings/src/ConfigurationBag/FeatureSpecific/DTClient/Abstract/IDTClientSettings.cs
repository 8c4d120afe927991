/*
 * Client-side export and transfer settings. It holds default export preset ids, two feature
 * switches, the number of days of export folder history, and HTTP proxy login and password
 * strings. CLSCompliant(false) excludes the interface from CLS compliance checks.
 */
#region

using System;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

#endregion

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DTClient.Abstract
{
    [ComVisible(true)]
    [Guid("ED29EAC2-CBE8-49db-96C9-F5F68239ECEF")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [CLSCompliant(false)]
    public interface IDTClientSettings : ISettingsBag
    {
        string[] DefaultExportPresetIds { get; set; }
        bool IsDTExpressRetrieveEnabled { get; set; }
        bool IsDTPublishAvailable { get; set; }
        int ExportFolderHistoryDays { get; set; }
        string HttpProxyLogin { get; set; }
        string HttpProxyPassword { get; set; }
    }
}
