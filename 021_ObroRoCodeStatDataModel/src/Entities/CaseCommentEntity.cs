/*
 * Holds one dated comment by a user on a case, created fresh with a generated id or loaded from a
 * database record. Each property change goes through the inherited ChangePrimaryProperty.
 * CreateCopy builds the same comment under another case, and the id members keep the comment's
 * EntityId in a scope shared by all comment entities.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils;

namespace ObroRo.CodeStatDataModel.Entities
{
    /// <cc_begin_help>
    /// <exclude_from_help>true</exclude_from_help>
    /// </cc_begin_help>

#pragma warning disable 3010

    [ComDefaultInterface(typeof(ICaseCommentEntity))]
    [ProgId("RS10v1CsDataModel.CaseCommentEntity")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("CA63298B-FCAB-4117-BC68-D40A420806BE")]

    public class CaseCommentEntity : WritableEntity, ICaseCommentEntity
    {
        // ReSharper disable InconsistentNaming
#pragma warning restore 3010

        internal static readonly EntityTreeManager.EntityIdScopeId EntityIdScopeId = new EntityTreeManager.EntityIdScopeId();
        /// <summary>
        /// Starts empty; the constructors first generate a new id and, when loading, replace it
        /// with the one from the CaseCommentID column.
        /// </summary>
        private EntityId _caseCommentId = EntityId.Empty;
        private string _userName = string.Empty;
        private string _commentText = string.Empty;
        private DateTime _dateTime;

        // Use this constructor if you are creating a new entity.
        public CaseCommentEntity(ICaseEntity parentCase)
            : base(parentCase.EntityTreeManager)
        {
            GenerateNewId();
            ParentCase = parentCase;
        }

        // Use this constructor when loading entities from the database.
        // Note that you must pass a non-null dataRecord object.
        public CaseCommentEntity(ICaseEntity parentCase, IDataRecord dataRecord)
            : this(parentCase)
        {
            // The chained constructor has already generated an id, which this value from the int
            // CaseCommentID column replaces after the tree's state controller maps it into this
            // class's scope.
            _caseCommentId = EntityTreeManager.StateController.GetEntityId(EntityIdScopeId, (int)dataRecord["CaseCommentID"]);
            // DateTime is unboxed directly and must hold a DateTime, while UserName and the
            // Comment column, which feeds CommentText, fall back to an empty string.
            _dateTime = (DateTime)dataRecord["DateTime"];
            _userName = DataFieldHelper.GetNullableDataField<string>(dataRecord["UserName"], string.Empty);
            _commentText = DataFieldHelper.GetNullableDataField<string>(dataRecord["Comment"], string.Empty);
        }

        public ICaseCommentEntity CreateCopy(ICaseEntity parentCaseForCopy)
        {   
            // The copy is attached to the given case, takes a runtime-only form of this id and
            // receives its values through the setters; MarkAsDirty then flags it as changed so it
            // gets saved.
            var copy = new CaseCommentEntity(parentCaseForCopy)
            {
                _caseCommentId = _caseCommentId.ToRuntimeOnlyId(),
                DateTime = DateTime,
                UserName = UserName,
                CommentText = CommentText
            };
            copy.MarkAsDirty();
            return copy;
        }
        
        public ICaseEntity ParentCase
        {
            get; private set;
        }

        /// <summary>
        /// This value orders comments in CaseCommentList.Sort.
        /// </summary>
        public DateTime DateTime
        {
            get
            {
                return _dateTime;
            }

            set
            {
                ChangePrimaryProperty(ref _dateTime, value);
            }
        }

        public string UserName
        {
            get
            {
                return _userName;
            }

            set
            {
                ChangePrimaryProperty(ref _userName, value);
            }
        }

        public string CommentText
        {
            get
            {
                return _commentText;
            }

            set
            {
                ChangePrimaryProperty(ref _commentText, value);
            }
        }
        
        #region IEntityWithId implementation

        /// <summary>
        /// Id changes go through the inherited helpers with the static scope shared by every
        /// CaseCommentEntity.
        /// </summary>
        public EntityId Id
        {
            get { return _caseCommentId; }
            set { ChangeId(EntityIdScopeId, ref _caseCommentId, value); }
        }

        public void SetPersistentId(int persistentId)
        {
            ChangePersistentId(EntityIdScopeId, ref _caseCommentId, persistentId);
        }

        public void GenerateNewId()
        {
            GenerateNewId(EntityIdScopeId, ref _caseCommentId);
        }

        #endregion
    }
}
