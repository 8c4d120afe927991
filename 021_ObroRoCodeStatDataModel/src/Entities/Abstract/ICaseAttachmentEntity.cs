/*
 * Declares the COM-visible contract for a file attached to a case: the owning case, descriptive
 * metadata (note, displayed name, size, modification time) and several ways to read or replace the
 * attached stream. Stream access is split in two. The members built on the generic IValueAccessor
 * stay .NET-only. COM clients use the plain Stream overload, the file-name variant or
 * CreateAttachmentReference instead.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStatDataModel.Utils.Attributes;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;

namespace ObroRo.CodeStatDataModel.Entities.Abstract {

    /// <summary>
    /// The fixed Guid is this interface's COM identity, so changing it breaks any COM client built
    /// against it.
    /// </summary>
    [Guid("5A9EEAEF-ED3E-433D-A9D1-3BB4F5566261")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface ICaseAttachmentEntity : IWritableEntity, IWritableEntityEvents, IEntityWithId {

        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        ICaseEntity ParentCase { get; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        string Note { get; set; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        string DisplayedFileName { get; set; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        Int64 FileSize { get; set; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        DateTime FileModificationTime { get; set; }

        IStreamReference CreateAttachmentReference();

        /// <summary>
        /// Marked ComVisible(false) because a generic type such as IValueAccessor&lt;Stream&gt;
        /// cannot be exposed through COM, and the same holds for the SetAttachment overload below.
        /// </summary>
        [ComVisible(false)]
        IValueAccessor<System.IO.Stream> GetAttachmentAccessor();

        [ComVisible(false)]
        void SetAttachment(IValueAccessor<System.IO.Stream> newStream, bool captureExistingFile = false);

        void SetAttachment(System.IO.Stream newStream, bool captureExistingStream = false);

        void SetAttachmentFromFile(String fileName, bool updateFileInfo, bool captureExistingFile = false, bool deleteFileAfterUse = false);

        ICaseAttachmentEntity CreateCopy(ICaseEntity parentCaseForCopy);

    }

}
