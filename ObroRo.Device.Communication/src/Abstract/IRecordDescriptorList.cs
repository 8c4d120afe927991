/*
 * Lets COM clients walk, index and count the records a device holds.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace ObroRo.Device.Communication.Abstract
{
    /// <summary>
    /// The records available on a device.
    /// </summary>
    [ComVisible(true)]
    [Guid("F0FBE770-4311-431D-95E5-F6061568169C")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRecordDescriptorList
    {
        /// <summary>
        /// Dispatch ID -4 is the COM enumerator ID, which lets automation clients loop over the
        /// list with For Each.
        /// </summary>
        [DispId(-4)]
        IEnumerator GetEnumerator();

        /// <summary>
        /// Dispatch ID 0 makes the indexer the default member, so COM clients can index the list
        /// object directly.
        /// </summary>
        [DispId(0)]
        IRecordDescriptor this[int index] { get; }

        [DispId(1)]
        int Count { get; }
    }
}
