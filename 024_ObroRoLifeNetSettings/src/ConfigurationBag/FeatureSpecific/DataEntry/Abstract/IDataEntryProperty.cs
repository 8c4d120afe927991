/*
 * Pairs one LNDataField with two flags, Mandatory and Show; the field is read-only, so an entry's
 * identity is fixed while its flags can be changed.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DataEntry.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DataEntry.Abstract
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("EA0DA0D1-145D-44D5-9294-B4664279F1E0")]
    public interface IDataEntryProperty: ISettingsBag
    {
        bool Mandatory { get; set; }
        bool Show { get; set; }
        LNDataField Field { get; }
   }
}
