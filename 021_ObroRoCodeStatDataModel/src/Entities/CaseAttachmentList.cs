/*
 * Holds the attachments of one case as a change-tracked list that can be exposed to COM. A list is
 * either built empty for a case or filled from a data reader, where loaded rows are added without
 * being marked as changed and then sorted. New and copied attachments are always built against the
 * parent case before they are added. CopyItems produces an independent list of copies for another
 * case.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils;

namespace ObroRo.CodeStatDataModel.Entities
{
    /// <exclude />
    [ProgId("RS10v1CsDataModel.CaseAttachmentList")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ICaseAttachmentList))]
    [Guid("5B67AE7E-AC1D-4559-8EC3-69BD3BCBA03A")]
    public class CaseAttachmentList : TrackableEntityList<ICaseAttachmentEntity>, ICaseAttachmentList
    {
        /// <summary>
        /// Every attachment that CreateNew and AddCopy construct is bound to this case; the list
        /// never changes it after construction.
        /// </summary>
        private readonly ICaseEntity _parentCase;

        /// <summary>
        /// parentCase must not be null, because its EntityTreeManager is read for the base
        /// constructor before this body runs.
        /// </summary>
        public CaseAttachmentList(ICaseEntity parentCase) : base(parentCase.EntityTreeManager)
        {
            _parentCase = parentCase;
        }

        public CaseAttachmentList(ICaseEntity parentCase, IDataReader dataReader) : this(parentCase)
        {
            // This check runs only after the chained constructor has already stored the parent
            // case.
            if (dataReader == null)
            {
                throw new ArgumentNullException("dataReader");
            }

            // Each reader row becomes one entity, and ForceAddWithoutMarkingAsChanged keeps rows
            // just read from storage from counting as edits; the list is sorted once, after the
            // last row.
            while (dataReader.Read())
            {
                ForceAddWithoutMarkingAsChanged(new CaseAttachmentEntity(parentCase, dataReader));
            }
            Sort();
        }

        System.Collections.IEnumerator ICaseAttachmentList.GetEnumerator()
        {
            return GetEnumerator();
        }

        #region ICaseAttachmentList Members

        public ICaseEntity ParentCase
        {
            get { return _parentCase; }
        }

        /// <summary>
        /// A linear scan comparing with ==; returns null when no attachment has that id, and the
        /// first match when several do.
        /// </summary>
        public ICaseAttachmentEntity ById(ReferencingEntityId caseAttachmentId)
        {
            return this.FirstOrDefault(entity => entity.Id == caseAttachmentId);
        }

        public ICaseAttachmentEntity CreateNew()
        {
            var entity = new CaseAttachmentEntity(_parentCase);

            // Important: Current implementation requires that all newly added items must be marked as changed
            //   See TrackableEntityList<T>.RegisterAddedItem
            entity.MarkAsDirty();

            return Add(entity);
        }

        public ICaseAttachmentEntity AddCopy(ICaseAttachmentEntity entity)
        {
            // The copy is created for this list's parent case, so an attachment taken from another
            // case's list ends up owned by this case.
            return Add(entity.CreateCopy(_parentCase));
        }

        public void Sort()
        {
            // Orders by DisplayedFileName using its CompareTo, so for example "a.pdf" sorts before
            // "b.jpg".
            Sort((left, right) => left.DisplayedFileName.CompareTo(right.DisplayedFileName));
        }

        public ICaseAttachmentList CopyItems(ICaseEntity parentCaseForCopy)
        {
            // The new list belongs to parentCaseForCopy and receives CreateCopy results, so
            // changes to the copies never touch this list's entities.
            var newList = new CaseAttachmentList(parentCaseForCopy);
            newList.AddRange(this.Select(item => item.CreateCopy(parentCaseForCopy)));
            return newList;
        }
        #endregion ICaseAttachmentList Members

    }
}
