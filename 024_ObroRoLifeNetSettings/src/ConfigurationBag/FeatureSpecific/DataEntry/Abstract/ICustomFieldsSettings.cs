/*
 * Looks up the settings of a custom field by its CustomFieldEnum slot, or creates settings for a
 * slot; both methods take the slot and return ICustomFieldSettings.
 */
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DataEntry.Abstract
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("AB94098E-CF09-465A-AE97-8193CF683259")]
    public interface ICustomFieldsSettings : ISettingsBag
    {
        ICustomFieldSettings Find(CustomFieldEnum customField);
        ICustomFieldSettings CreateCustomField(CustomFieldEnum customField);
    }
}
