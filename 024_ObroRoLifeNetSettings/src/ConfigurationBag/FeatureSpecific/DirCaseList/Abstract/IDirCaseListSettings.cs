/*
 * Default file name and default directory for the case list, stored as two separate read-write
 * strings.
 */
using System;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DirCaseList.Abstract
{
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("D17873BF-0120-4D3F-AB25-F3178DEE5109")]
    public interface IDirCaseListSettings : ISettingsBag
    {
        string DefaultFileName { get; set; }
        string DefaultFileDirectory { get; set; }
    }
}
