/*
 * Read-only COM collection of retrieval defaults: Count at DispId 1, the enumerator at the
 * standard DispId -4 and a positional default indexer at DispId 0, with no Add or Remove.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract
{
    [Guid("7242FFF5-ED05-4502-9F9D-0E29C0C5EAD6")]
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRetrievalDefaults
    {
        [DispId(1)]
        int Count { get; }
        [DispId(-4)]
        IEnumerator GetEnumerator();
        [DispId(0)]
        IRetrievalDefault this[int index] { get;}
    }
}
