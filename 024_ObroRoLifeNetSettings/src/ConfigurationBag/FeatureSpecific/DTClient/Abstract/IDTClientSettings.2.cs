/*
 * Declares client-side settings: attachment and download folders, UI style, last download time and
 * case list feature level. DefaultDownloadDir is read-only and separate from the settable
 * DownloadDir.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DTClient.Abstract
{
    [ComVisible(true)]
    [Guid("4E15D49E-5497-4DA2-B00A-8567FB6F415A")]
    public enum CaseListFeatures
    {
        /// <summary>
        /// MinimalFeatures is 0 and AdvancedFeatures is 1; inserting a member ahead of them would
        /// shift these values for COM callers.
        /// </summary>
        MinimalFeatures,
        AdvancedFeatures
    }

    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("2B67DC6C-BC29-4C35-840D-9B06D6546AF1")]
    public interface IDTClientSettings : ISettingsBag
    {
        string AttachmentDir { get;set; }
        string DownloadDir { get;set; }
        DTClientUIStyle Style { get;set; }
        DateTime LastDownload { get; set; }
        CaseListFeatures CaseListFeature { get; set; }
        string DefaultDownloadDir { get; }
    }
}
