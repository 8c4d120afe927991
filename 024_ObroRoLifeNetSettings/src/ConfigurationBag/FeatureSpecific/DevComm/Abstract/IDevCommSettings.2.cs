/*
 * Groups device communication settings: available and assigned ports, retrieval defaults per
 * device, converter lookup, import and migration switches, and paths. It does not extend
 * ISettingsBag.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("D1DA0974-C324-4253-BA4A-03892BC72906")]
    public interface IDevCommSettings
    {
        /// <summary>
        /// GetAllPorts is a method while Ports is a property, and both return IPortInfoList.
        /// </summary>
        IPortInfoList GetAllPorts();
        IPortInfoList Ports { get; }
        IAssignedPortInfoList AssignedPorts { get; }
        IRetrievalDefaults RetreivalDefaults { get;}
        IDeviceConverterProvider DeviceConverters { get;}
        /// <summary>
        /// These switches are Int32 rather than bool, so COM callers pass integers.
        /// </summary>
        Int32 MigrationDataOn { get; set; }
        Int32 AudioObjectAutoImportOn { get; set; }
        Int32 AutoImportOn { get; set; }
        string DevCommRcvPath { get; set; }
        string MigrationDataPath { get; }
        Int32 DriveLimit { get; set; }
    }
}
