/*
 * Chooses the client UI layout: Standard is 0 and Wizard is 1, following enum declaration order.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DTClient.Abstract
{
    [Guid("72A2AF7E-2D3E-436F-9412-3D20953A850F")]
    [ComVisible(true)]
    public enum DTClientUIStyle
    {
        Standard,
        Wizard
    };
}
