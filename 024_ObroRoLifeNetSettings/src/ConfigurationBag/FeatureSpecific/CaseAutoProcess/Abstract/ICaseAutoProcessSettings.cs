/*
 * Automatic processing settings for cases. Integer switches cover auto-delete on export,
 * exporting, attachments, data entry and printing. Site and report maps are also available.
 */
#region

using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.Common.Abstract;

#endregion

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CaseAutoProcess.Abstract
{
    [ComVisible(true)]
    [Guid("73783EAB-56FD-402A-9E04-BDC06F2DA7B5")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICaseAutoProcessSettings : ISettingsBag
    {
        int AutoDeleteOnExport { get; set; }
        int Exporting { get; set; }
        int Attachments { get; set; }
        int DataEntry { get; set; }
        int Printing { get; set; }
        
        /// <summary>
        /// Sites and reports come back as IStringToIntMap from methods that take a useTempStorage
        /// flag, not from properties.
        /// </summary>
        IStringToIntMap GetSites(bool useTempStorage);
        
        IStringToIntMap GetReports(bool useTempStorage);
    }
}
