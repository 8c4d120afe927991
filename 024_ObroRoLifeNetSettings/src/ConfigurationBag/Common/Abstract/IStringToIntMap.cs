/*
 * Persisted map from string keys to integer setting values, exposed to COM with a default indexer,
 * Count and an enumerator.
 */
#region

using System.Collections;
using System.Runtime.InteropServices;

#endregion

namespace ObroRo.LifeNetSettings.ConfigurationBag.Common.Abstract
{
    [Guid("A1F82F19-5BFF-466B-857F-1B3CC1148F15")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IStringToIntMap : IEnumerable
    {
        IStringToIntMapItem CreateNew(string newKey);

        /// <summary>
        /// The indexer is keyed by object, so callers pass keys as variants, while CreateNew,
        /// Remove and IsItemExist take strings. DispId 0 makes it the default member.
        /// </summary>
        [DispId(0)]
        IStringToIntMapItem this [object key] { get; }

        [DispId(1)]
        int Count { get; }

        void Remove(string key);

        // ReSharper disable InconsistentNaming

        [DispId(-4)]
        IEnumerator GetEnumerator();

        // ReSharper restore InconsistentNaming

        bool IsItemExist(string key);
    }
}
