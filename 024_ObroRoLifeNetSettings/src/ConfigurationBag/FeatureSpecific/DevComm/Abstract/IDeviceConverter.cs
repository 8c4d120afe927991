/*
 * Internal and not COM-visible: gives a converter's name and the data formats it supports.
 */
using System.Collections.Generic;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract
{
    internal interface IDeviceConverter
    {
        string Name { get; }
        IEnumerable<string> SupportedDataFormats { get; }
    }
}
