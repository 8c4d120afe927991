/*
 * Describes one custom data-entry field: label, default text, integer type and number, and the
 * read-only CustomFieldEnum that identifies which custom slot it fills.
 */
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DataEntry.Abstract
{
    [ComVisible(true)]
    [Guid("445CDBB9-4445-4CA1-B40B-6C2603ACF757")]
    public enum CustomFieldEnum
    {
        /// <summary>
        /// Values are explicit, so None stays 0 and reordering the members does not change the
        /// numbers COM clients see.
        /// </summary>
        None = 0,
        CustomCardiac = 1,
        CustomPatient = 2,
        CustomReponse = 3
    };

    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("9F5C3796-303B-498D-B967-EA02D2C06062")]
    public interface ICustomFieldSettings : ISettingsBag
    {
        string Label { get; set;}
        string Default { get; set;}
        int Type { get; set;}
        int Number { get; set;}
        CustomFieldEnum CustomFieldEnum { get;}
    }
}
