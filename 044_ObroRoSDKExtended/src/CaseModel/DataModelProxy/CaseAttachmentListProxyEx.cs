/*
 * Exposes a case's attachment collection as ICaseAttachmentEx objects, wrapping each DAL
 * attachment entity in a CaseAttachmentProxyEx built by the factory passed to the base class.
 */
namespace ObroRo.SDK.Extended.CaseModel.DataModelProxy {
    #region

    using System.Collections;

    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.SDK.CaseModel;
    using ObroRo.SDK.CaseModel.DataModelProxy;

    #endregion

    internal class CaseAttachmentListProxyEx : SdkWritableCollectionProxy<ICaseAttachmentList, ICaseAttachmentEntity, ICaseAttachmentEx>, ICaseAttachmentListEx {

        #region `Ctors

        public CaseAttachmentListProxyEx(ISdkEntity parent, ICaseAttachmentList list) : base(parent, list, false, (p, i) => new CaseAttachmentProxyEx(p, i)) {}

        #endregion

        /// <summary>
        /// The non-generic enumerator exists for the COM DispId(-4) member and forwards to the base
        /// enumeration.
        /// </summary>
        IEnumerator ICaseAttachmentListEx.GetEnumerator() {
            return GetEnumerator();
        }

        public ICaseAttachmentEx this[int index] {
            get { return GetProxy(Collection[index]); }
        }

        public int Count {
            get { return Collection.Count; }
        }

        /// <summary>
        /// The entity is created in the underlying collection first, and only then is its proxy
        /// returned.
        /// </summary>
        public ICaseAttachmentEx AddNew() {
            var newAttachment = Collection.CreateNew();
            return GetProxy(newAttachment);
        }
    }
}
