/*
 * Keeps a case's comments in a tracked list ordered by date. Loading reads every row of a data
 * reader into a CaseCommentEntity without marking the list changed, then sorts it. CreateNew,
 * AddCopy and CopyItems add entries that are marked as changed. MergeAll and MergeAllCompact join
 * the formatted comments into one string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;

namespace ObroRo.CodeStatDataModel.Entities
{
    /// <cc_begin_help>
    /// <exclude_from_help>true</exclude_from_help>
    /// </cc_begin_help>

#pragma warning disable 3010

    [ComDefaultInterface(typeof(ICaseCommentList))]
    [ProgId("RS10v1CsDataModel.CaseCommentList")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("51BAAD84-5A7D-4FB1-AFD2-C45FD231DDCB")]

    // Contains an ordered list of comments that belong to a case.
    // See the -Abstract namespace for the interface ICaseCommentList which describes public
    // entity collection member functions that are currently expected to be needed by the GUI.
    public class CaseCommentList : TrackableEntityList<ICaseCommentEntity>, ICaseCommentList
    {
        // ReSharper disable InconsistentNaming
#pragma warning restore 3010

        private readonly ICaseEntity _parentCase;

        public CaseCommentList(ICaseEntity parentCase)
            : base(parentCase.EntityTreeManager)
        {
            _parentCase = parentCase;
        }

        public CaseCommentList(ICaseEntity parentCase, IDataReader dataReader)
            : this(parentCase)
        {
            if (dataReader == null)
            {
                throw new ArgumentNullException("dataReader");
            }

            // Each Read moves the reader to the next row, which the entity constructor reads as an
            // IDataRecord; comments loaded this way do not count as changes.
            while (dataReader.Read())
            {
                ForceAddWithoutMarkingAsChanged(new CaseCommentEntity(parentCase, dataReader));
            }
            // Sorting after the load puts the comments in date order whatever order the rows came
            // in.
            Sort();
        }

        System.Collections.IEnumerator ICaseCommentList.GetEnumerator()
        {
            return GetEnumerator();
        }

        public ICaseEntity ParentCase { get { return _parentCase; } }
        public ICaseCommentEntity ById(ReferencingEntityId caseCommentId)
        {
            // Linear search that returns null when no comment has a matching id.
            return this.FirstOrDefault(entity => entity.Id == caseCommentId);
        }

        public ICaseCommentEntity CreateNew()
        {
            var newCaseComment = new CaseCommentEntity(_parentCase);
            newCaseComment.MarkAsDirty();
            return Add(newCaseComment);
        }

        public ICaseCommentEntity AddCopy(ICaseCommentEntity entity)
        {
            return Add(entity.CreateCopy(_parentCase));
        }

        public void Sort()
        {
            // Ascending by DateTime: comments dated 10:00, 09:00 and 11:00 end up as 09:00, 10:00,
            // 11:00.
            Sort((left, right) => left.DateTime.CompareTo(right.DateTime));
        }

        public ICaseCommentList CopyItems(ICaseEntity parentCaseForCopy)
        {
            var copy = new CaseCommentList(parentCaseForCopy);
            // Each comment is copied with the new case as its parent, so the copies carry
            // runtime-only ids and are marked dirty.
            copy.AddRange(this.Select(item => item.CreateCopy(parentCaseForCopy)));
            return copy;
        }
        public string MergeAll()
        {
            // Aggregate without a seed throws on an empty sequence, so an empty list returns an
            // empty string first.
            if (Count < 1)
            {
                return string.Empty;
            }

            // Formatted comments are separated by a blank line: for two comments A and B the
            // result is A, two newlines, then B.
            return this.Select(CaseCommentFormatter.Format).Aggregate((current, next)=> current + Environment.NewLine + Environment.NewLine + next);
        }

        public string MergeAllCompact()
        {
            if (Count < 1)
            {
                return string.Empty;
            }

            // The compact form puts a single newline between entries.
            return this.Select(CaseCommentFormatter.FormatCompact).Aggregate((current, next) => current + Environment.NewLine + next);
        }
    }
}
