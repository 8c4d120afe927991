/*
 * Wraps one case attachment entity for the SDK. The metadata properties read and write straight
 * through to the entity, and the attachment content moves through streams or a file. Reading opens
 * a disposable reference to the stored data and copies it into the caller's stream. Writing hands
 * the stream or the file name to the entity.
 */
namespace ObroRo.SDK.Extended.CaseModel.DataModelProxy {
    #region

    using System;
    using System.IO;

    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.CSS.ToolBox;
    using ObroRo.SDK.CaseModel;
    using ObroRo.SDK.CaseModel.DataModelProxy;

    #endregion

    internal class CaseAttachmentProxyEx : SdkEntityProxy<ICaseAttachmentEntity>, ICaseAttachmentEx {

        #region `ctors

        public CaseAttachmentProxyEx(ISdkEntity parent, ICaseAttachmentEntity entity) : base(parent, entity) { }

        #endregion


        public override string ToString() {
            return Entity.DisplayedFileName;
        }

        #region Implementation of ICaseAttachmentEx

        public string Note {
            get { return Entity.Note; }
            set { Entity.Note = value; }
        }

        public string DisplayedFileName {
            get { return Entity.DisplayedFileName; }
            set { Entity.DisplayedFileName = value; }
        }

        public long FileSize {
            get { return Entity.FileSize; }
            set { Entity.FileSize = value; }
        }

        public DateTime FileModificationTime {
            get { return Entity.FileModificationTime; }
            set { Entity.FileModificationTime = value; }
        }

        /// <summary>
        /// Returns the count given by CopyData, or 0 when the entity has no attachment reference.
        /// The using block disposes the reference once copying ends, even if it throws. A null
        /// target throws before any data is touched.
        /// </summary>
        public int GetAttachment(Stream targetStream) {
            if (targetStream == null) {
                throw new ArgumentNullException("targetStream");
            }
            using (var reference = Entity.CreateAttachmentReference()) {
                if (reference == null) {
                    return 0;
                }
                return reference.Value.CopyData(targetStream);
            }
        }

        public void SetAttachment(Stream attachmentStream) {
            // The entity call always gets false for its second argument.
            Entity.SetAttachment(attachmentStream, false);
        }

        public void SetAttachmentFromFile(string fileName, bool updateFileInfo) {
            // Only updateFileInfo comes from the caller; the entity's two other flags are always
            // false from this path.
            Entity.SetAttachmentFromFile(fileName, updateFileInfo, false, false);
        }
        #endregion
    }
}
