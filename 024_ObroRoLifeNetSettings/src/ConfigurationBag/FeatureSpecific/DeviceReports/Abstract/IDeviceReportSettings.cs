/*
 * Default device report ids as a string array, plus an editable list of backup locations for
 * device report files reached as IEnumStringList.
 */
#region

using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

#endregion

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DeviceReports.Abstract
{
    [ComVisible(true)]
    [Guid("C259A892-2B47-46c6-92D1-F2EAD9AC8D4A")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDeviceReportSettings : ISettingsBag
    {
        string[] DefaultDeviceReportIds { get; set; }

        //DISPID_DEVICE_REPORTS_FILE_BACKUP_LOCATIONS
        ObroRo.LifeNetSettings.ConfigurationBag.Common.Abstract.IEnumStringList DeviceReportFileBackupLocations { get; }
    }
}
