using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract
{
    /// <summary>
    /// 
    /// IPortInfoList is a required behavior for a class that implements it, in order to provide a list of port infromation
    /// 
    /// </summary>
    [Guid("9A8E1D12-3F26-4EAC-BAE4-958129114730")]
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPortInfoList : IEnumerable<IPortInfo>
    {
        /// <summary>
        /// Unlike the other collections here, the indexer and Count carry no DispId; only
        /// GetEnumerator has a fixed dispatch id (-4, For Each).
        /// </summary>
        IPortInfo this[int idx] {get;}
        int Count { get; }
        [DispId(-4)]
        new IEnumerator GetEnumerator();
        void Reload();
    }
}
