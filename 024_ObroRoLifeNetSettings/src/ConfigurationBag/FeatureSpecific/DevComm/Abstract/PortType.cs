/*
 * Numbering starts at 1 with Unknown, so a default-initialized PortType, which is 0, matches no
 * named member.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract
{
    [ComVisible(true), Guid("2B213C9A-B6B7-4761-A168-33932992EDE1")]
    public enum PortType
    {
        Unknown = 1,
        Serial = 2,
        Infrared = 3,
        LocalNetworkDirect = 4
    }
}
