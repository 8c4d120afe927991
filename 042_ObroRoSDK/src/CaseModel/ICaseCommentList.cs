using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;

namespace ObroRo.SDK.CaseModel
{
    /// <summary>
    /// Enumerable collection of <see cref="ICaseComment"/>.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("B5091D18-0E72-40F2-BD46-7291BFDA7A8A")]
    public interface ICaseCommentList : IEnumerable<ICaseComment>, ISdkEntity
    {
        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns>The enumerator.</returns>
        [DispId(-4)]
        new IEnumerator GetEnumerator();

        /// <summary>
        /// Gets the indexed property by index of <see cref="ICaseComment"/>.
        /// </summary>
        [DispId(0)]
        ICaseComment this[int index] { get; }

        /// <summary>
        /// Gets the count of <see cref="ICaseComment"/>.
        /// </summary>
        [DispId(1)]
        int Count { get; }

        /// <summary>
        /// Creates a new <see cref="ICaseComment"/> and adds it to the list.
        /// </summary>
        /// <returns>A new <see cref="ICaseComment"/>.</returns>
        ICaseComment AddNew();

        /// <summary>
        /// Delete a comment in the list.
        /// </summary>
        /// <param name="comment">The comment which need to be deleted.</param>
        /// <returns>The flag which shows if delete is success or fail.</returns>
        bool Delete(ICaseComment comment);
    }
}
