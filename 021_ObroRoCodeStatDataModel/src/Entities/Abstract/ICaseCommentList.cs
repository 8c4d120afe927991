/*
 * Declares the COM-visible collection of a case's comments. It has the same shape as the
 * attachment list, plus two members that combine every comment into one string.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils.Attributes;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{

    [Guid("824FE256-8D3B-470F-8B55-FD7C62F89F93")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface ICaseCommentList : ITrackableCollection<ICaseCommentEntity>, IEntityCollection<ICaseCommentEntity>
    {
        /// <summary>
        /// Follows the same COM conventions as the other case lists: DispId(-4) for enumeration,
        /// DispId(0) for the default indexer and DispId(1) for Count.
        /// </summary>
        [DispId(-4)]
        new IEnumerator GetEnumerator();
        
        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        ICaseEntity ParentCase { get; }
        
        [DispId(0)]
        new ICaseCommentEntity this[int index] { get; }
        
        [DispId(1)]
        new int Count { get; }
        
        ICaseCommentEntity ById(ReferencingEntityId caseCommentId);
        
        ICaseCommentEntity CreateNew();
        
        ICaseCommentEntity AddCopy(ICaseCommentEntity entity);
        
        void Delete(ICaseCommentEntity item);
        
        void Sort();
        
        ICaseCommentList CopyItems(ICaseEntity parentCaseForCopy);

        /// <summary>
        /// MergeAll and MergeAllCompact both return a single string built from the whole list; the
        /// exact text format is left to the implementation.
        /// </summary>
        String MergeAll();

        String MergeAllCompact();
    }

}
