/*
 * Holds exporter preset compatibility as a read-write string array. The interface is
 * IUnknown-only, so callers bind early rather than through IDispatch.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ExporterPresets.Abstract
    {
[ComVisible(true)]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("04449C5C-5D25-46a1-9FDB-BBB7BCE7B044")]
public interface IExporterPresetsSettingsBag : ISettingsBag
{
    string[] Compatibility { get; set; }
}
}
