/*
 * Selects the case list refresh mode: LNCaseListRefreshNone is 0 and
 * LNCaseListRefreshMostRecentCase is 1, written in hexadecimal.
 */
using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DownloadWizard.Abstract
{
    [Guid("5A326F5B-6633-4A29-9E6B-ABF8C2464677")]
    [ComVisible(true)]
    public enum LNCaseListRefresh
    {
        LNCaseListRefreshNone          = 0x00,
        LNCaseListRefreshMostRecentCase= 0x01,
     };
}
