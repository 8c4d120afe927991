using System;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract
{
    /// <summary>
    /// 
    /// IPortInfo is a required behavior for interring class PortInfo in container class PortInfoList 
    /// 
    /// </summary>
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("9A42A401-D1FB-4D97-B7B9-3C9198E0FAE0")]
    public interface IPortInfo
    {
        /// <summary>
        /// PortName is get-only, so it stays fixed for an entry; Description and Type can be
        /// changed.
        /// </summary>
        string PortName { get; }
        string Description { get; set; }
        PortType Type { get; set; }
    }
}
