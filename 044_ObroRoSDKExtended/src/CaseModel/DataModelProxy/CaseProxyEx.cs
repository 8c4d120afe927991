/*
 * Extends a case proxy with the case's attachment list.
 */
namespace ObroRo.SDK.Extended.CaseModel.DataModelProxy {
    #region

    using System;

    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.SDK.CaseModel.DataModelProxy;
    using ObroRo.SDK.Utils;

    #endregion

    internal class CaseProxyEx : CaseProxy, ICaseEx {

        #region Fields

        private readonly Lazy<ICaseAttachmentListEx> _attachments;

        #endregion

        #region `ctors

        public CaseProxyEx(CaseProxy proxy) : base(proxy.GetDalEntity<ICaseEntity>()) {
            // The attachment list proxy is built on first access and reused afterwards, with this
            // proxy as its parent. Lazy's default mode builds it only once even under concurrent
            // access.
            _attachments = new Lazy<ICaseAttachmentListEx>(() => new CaseAttachmentListProxyEx(this, Entity.Attachments));
        }

        #endregion
        public ICaseAttachmentListEx Attachments {
            get { return _attachments.Value; }
        }
    }
}
