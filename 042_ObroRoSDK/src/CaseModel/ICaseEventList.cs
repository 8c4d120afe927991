using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ObroRo.SDK.CaseModel
{
    /// <summary>
    /// Enumerable collection of <see cref="ICaseEvent"/>.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("B218A820-994A-461F-8FFE-8C29AB5F3953")]
    public interface ICaseEventList : IEnumerable<ICaseEvent>, ISdkEntity
    {
        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns>The enumerator.</returns>
        [DispId(-4)]
        new IEnumerator GetEnumerator();

        /// <summary>
        /// Gets the indexed property by index of <see cref="ICaseEvent"/>.
        /// </summary>
        [DispId(0)]
        ICaseEvent this[int index] { get; }

        /// <summary>
        /// Gets the count of <see cref="ICaseEvent"/>.
        /// </summary>
        [DispId(1)]
        int Count { get; }
    }
}
