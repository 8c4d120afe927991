using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;

namespace ObroRo.SDK.CaseModel
{
    /// <summary>
    /// Enumerable collection of <see cref="IDevicePatientRecord"/>.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("B8EEBC80-95AC-4638-B078-5B7485F907E3")]
    public interface IDevicePatientRecordList : IEnumerable<IDevicePatientRecord>, ISdkEntity
    {
        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns>The enumerator.</returns>
        [DispId(-4)]
        new IEnumerator GetEnumerator();

        /// <summary>
        /// Gets the indexed property by index of <see cref="IDevicePatientRecord"/>.
        /// </summary>
        [DispId(0)]
        IDevicePatientRecord this[int index] { get; }

        /// <summary>
        /// Gets the count of <see cref="IDevicePatientRecord"/>.
        /// </summary>
        [DispId(1)]
        int Count { get; }
    }
}
