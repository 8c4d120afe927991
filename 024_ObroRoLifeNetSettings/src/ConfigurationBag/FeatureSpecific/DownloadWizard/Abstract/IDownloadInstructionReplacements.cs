/*
 * Collects instruction replacements: Add takes a key string and a value string, the default member
 * (DispId 0) takes an object index so COM callers can pass a variant, Count is DispId 1, and
 * DispId -4 is the enumerator.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DownloadWizard.Abstract
{
    [Guid("2B2F5E20-88BB-49B5-8975-148D74A8FD73")]
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDownloadInstructionReplacements : ISettingsBag
    {
        [DispId(0)]
        IDownloadInstructionReplacement this[object index] { get;}
        void Add(string newKey, string newValue);
        [DispId(1)]
        int Count { get;}

        [DispId(-4)]
        new System.Collections.IEnumerator GetEnumerator();
    }
}
