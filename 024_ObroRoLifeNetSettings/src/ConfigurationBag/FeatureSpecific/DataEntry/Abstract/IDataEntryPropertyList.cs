/*
 * Lists data-entry properties for COM: Count under DispId 1, a default-member indexer (DispId 0)
 * keyed by LNDataField rather than by position, and an enumerator under the standard DispId -4.
 */
using System.Collections;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DataEntry.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DataEntry.Abstract
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("5985E1FC-FF93-4581-905E-91192A8848CC")]
    public interface IDataEntryPropertyList : ISettingsBag
    {
        [DispId(1)]
        int Count { get; }

        [DispId(0)]
        IDataEntryProperty this[LNDataField idx] { get; }

        [DispId(-4)]
        new IEnumerator GetEnumerator();
    }
}
