using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataAccess.Abstract
{
    /// <summary>
    /// The list of Code-Stat CaseReview databases.
    /// </summary>
    [Guid("3AD32F3E-F804-4AE2-9B2D-E549A0CF95D9")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IDatabaseList : IEnumerable
    {
        /// <summary>
        /// Gets the IEnumerator enumerating the current collection.
        /// </summary>
        /// <returns>An IEnumerator that enumerates the current collection.</returns>
        [DispId(-4)]
        new IEnumerator GetEnumerator();

        /// <summary>
        /// Gets Database at the specified position.
        /// </summary>
        /// <param name="index">The zero-based index of the Database to get.</param>
        /// <returns>Database at the specified position.</returns>
        [DispId(0)]
        IDatabaseEntity this[int index] { get; }

        /// <summary>
        /// Gets the total number Databases the list.
        /// </summary>
        [DispId(1)]
        int Count { get; }
    }
}
