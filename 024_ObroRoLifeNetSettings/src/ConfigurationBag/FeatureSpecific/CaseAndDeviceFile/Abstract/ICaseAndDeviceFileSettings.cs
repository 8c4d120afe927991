/*
 * Contract for a settings bag that exposes one read-write integer, DisableXmlValidation.
 */
namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CaseAndDeviceFile.Abstract
{
    using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

    internal interface ICaseAndDeviceFileSettings : ISettingsBag
    {
        int DisableXmlValidation { get; set; }
    }
}
