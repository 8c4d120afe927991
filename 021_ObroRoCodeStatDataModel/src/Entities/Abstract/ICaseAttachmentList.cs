/*
 * Declares the COM-visible collection of a case's attachments. It re-declares enumeration, the
 * indexer and Count with COM dispatch ids, and adds lookup by id, creation, copying, deletion and
 * sorting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils.Attributes;

namespace ObroRo.CodeStatDataModel.Entities.Abstract {

    [Guid("75F75901-3670-4F18-8BC7-5C396E6A3B05")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface ICaseAttachmentList : ITrackableCollection<ICaseAttachmentEntity>, IEntityCollection<ICaseAttachmentEntity>
    {
        /// <summary>
        /// DispId(-4) is the COM DISPID_NEWENUM slot, which lets scripting clients iterate with For
        /// Each; new hides the inherited enumerator so this one carries the id.
        /// </summary>
        [DispId(-4)]
        new IEnumerator GetEnumerator();
        
        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        ICaseEntity ParentCase { get; }
        
        /// <summary>
        /// DispId(0) makes the indexer the default member, so COM callers can write list(i).
        /// </summary>
        [DispId(0)]
        new ICaseAttachmentEntity this[int index] { get; }
        
        [DispId(1)]
        new int Count { get; }
        
        ICaseAttachmentEntity ById(ReferencingEntityId caseAttachmentId);
        
        ICaseAttachmentEntity CreateNew();
        
        ICaseAttachmentEntity AddCopy(ICaseAttachmentEntity entity);
        
        void Delete(ICaseAttachmentEntity item);
        
        void Sort();
        
        ICaseAttachmentList CopyItems(ICaseEntity parentCaseForCopy);

    }

}
