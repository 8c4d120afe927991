/*
 * Groups data-entry configuration: string lists of locations and responders, the per-field
 * property list and the custom field settings. All four members are read-only, so callers change
 * the returned objects rather than replace them; this interface does not extend ISettingsBag.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Common.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DataEntry.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DataEntry.Abstract
{
    /// <summary>
    ///  
    ///  Provides Data Entry configuration defaults for reference in other parts of application
    ///  
    /// </summary>
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("9A154B81-7524-44B3-9804-EFF3959B379A")]
    public interface IDataEntrySettings
    {
        IEnumStringList Locations { get; }
        IEnumStringList Responders { get; }
        IDataEntryPropertyList DataEntryProperties { get; }
        ICustomFieldsSettings CustomFieldList { get; }
    }
}
