using System;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Buckle.Abstract
{
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("5B0FCC7D-62C9-4288-B0EB-2A9FE31364B9")]
    public interface IBuckleSettings : ISettingsBag
    {
        /// <summary>
        /// An int switch, not a bool, so callers pass integers.
        /// </summary>
        int DisableSessionNameCheck { get; set; }
        string RunningApplicationsUser { get; set; }
        /// <summary>
        /// Path and user name are free strings and are not checked here.
        /// </summary>
        string ConfigPath { get; set; }
    }
}
