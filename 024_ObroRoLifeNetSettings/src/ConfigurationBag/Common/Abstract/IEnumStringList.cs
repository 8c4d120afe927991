/*
 * Persisted string list shaped for COM automation, with Count, a default indexer, enumeration, and
 * add, remove and membership test by value.
 */
using System.Collections;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.Common.Abstract
{
    [Guid("A67B3409-00BF-4A1C-A943-82A7C173AD53")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IEnumStringList : ISettingsBag
    {
        [DispId(1)]
        int Count { get; }

        /// <summary>
        /// DispId 0 makes the indexer the default member, so script clients can write list(id).
        /// DispId -4 on GetEnumerator lets For Each loops walk the items.
        /// </summary>
        [DispId(0)]
        IEnumStringItem this [int id] { get; }

        [DispId(-4)]
        IEnumerator GetEnumerator();

        void Add(string newValue);

        void Remove(string itemToRemove);

        bool Exist(string value);
    }
}
