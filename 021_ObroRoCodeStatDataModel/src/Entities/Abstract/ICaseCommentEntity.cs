/*
 * Declares the COM-visible contract for one comment on a case: a settable timestamp, user name and
 * text, the owning case, and a copy operation that takes the case the copy should belong to.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Utils.Attributes;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{

    [Guid("DF32BA9B-454E-4985-A64A-BE17256ACEF4")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICaseCommentEntity : IWritableEntity, IWritableEntityEvents, IEntityWithId
    {

        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        ICaseEntity ParentCase { get; }
        
        [EntityProperty(EntityPropertyCategory.Primary)]
        DateTime DateTime { get; set; }
        
        [EntityProperty(EntityPropertyCategory.Primary)]
        String UserName { get; set; }
        
        [EntityProperty(EntityPropertyCategory.Primary)]
        String CommentText { get; set; }

        /// <summary>
        /// Takes the target case as an argument instead of reusing ParentCase, so a copy can be
        /// placed under a different case.
        /// </summary>
        ICaseCommentEntity CreateCopy(ICaseEntity parentCaseForCopy);

    }

}
