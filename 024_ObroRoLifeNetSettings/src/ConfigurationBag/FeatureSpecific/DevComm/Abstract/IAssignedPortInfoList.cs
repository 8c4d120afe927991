/*
 * Holds the ports assigned to devices as a COM collection: Count under DispId 1, a positional
 * indexer as the default member, the standard enumerator under DispId -4, plus Add and Remove
 * taking IPortInfo objects. IPortInfoList offers only Reload, so this list is the editable one.
 */
using System.Collections;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract
{
    /// <summary>
    ///   List of device/port mappings
    /// </summary>
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("E61FBA4F-8961-4570-AAF1-F21D7DF667E1")]
    public interface IAssignedPortInfoList : ISettingsBag
    {
        [DispId(1)]
        int Count { get; }

        [DispId(0)]
        IPortInfo this[int idx] { get; }
        [DispId(-4)]
        new IEnumerator GetEnumerator();
        void Add(IPortInfo portInfo);
        void Remove(IPortInfo portInfo);
    }
}
