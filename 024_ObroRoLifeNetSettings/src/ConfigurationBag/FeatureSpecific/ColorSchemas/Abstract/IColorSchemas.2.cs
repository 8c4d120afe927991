/*
 * Declares the collection of color schemes as a late-bound COM interface (IDispatch only) that is
 * also a generic .NET enumerable of IColorScheme. Schemes are created from a name, added and
 * removed, counted and indexed, and the collection exposes two default schemes and read-only
 * maximum and minimum trace widths.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract
{
    /// <summary>
    ///  Interface is a collection of methods that any class that implements it, must expose publicly. 
    /// </summary>
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("1D0C68D3-2F81-4D4A-86FA-FCC5BEE6AB7C")]
    public interface IColorSchemas : ISettingsBag, IEnumerable<IColorScheme>
    {
        IColorScheme CreateNew(string name);
        void Add(IColorScheme colorScheme);
        void Remove(IColorScheme colorScheme);
        [DispId(1)]
        int Count { get; }
        [DispId(0)]
        new IColorScheme this[int idx] { get; }

        /// <summary>
        /// DispId -4 is the standard COM enumerator id, and this declaration hides the generic
        /// IEnumerable GetEnumerator.
        /// </summary>
        [DispId(-4)]
        new System.Collections.IEnumerator GetEnumerator();

        IColorScheme DefaultLp15Scheme { get; }
        IColorScheme DefaultPrintScheme { get; }
        int MaxTraceWidth { get; }
        int MinTraceWidth { get; }
    }
}
