/*
 * COM-visible SDK contract for a case's attachment list.
 */
namespace ObroRo.SDK.Extended.CaseModel {
    #region

    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    using ObroRo.SDK.CaseModel;

    #endregion

    public interface ICaseAttachmentListEx : IEnumerable<ICaseAttachmentEx>, ISdkEntity {
        /// <summary>
        /// DispId -4 marks the COM enumerator and DispId 0 makes the indexer the default member, so
        /// COM clients can iterate and index the list.
        /// </summary>
        [DispId(-4)]
        IEnumerator GetEnumerator();

        [DispId(0)]
        ICaseAttachmentEx this[int index] { get; }

        [DispId(1)]
        int Count { get; }

        ICaseAttachmentEx AddNew();

        bool Delete(ICaseAttachmentEx attachment);
    }
}
