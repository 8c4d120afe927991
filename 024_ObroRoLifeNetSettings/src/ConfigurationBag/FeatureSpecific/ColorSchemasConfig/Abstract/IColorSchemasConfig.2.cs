/*
 * Holds which color scheme is active; ActiveScheme is read and written as a whole IColorScheme
 * object, not by Id or name, through a dual COM interface.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemasConfig.Abstract
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("FC4C48E2-2C2C-4BF1-AE83-91C283EF90D1")]
    public interface IColorSchemasConfig : ISettingsBag
    {
        IColorScheme ActiveScheme { get; set; }
    }
}
