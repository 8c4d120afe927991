/*
 * Holds one file attached to a case: its note, displayed name, size and modification time, plus
 * the file's contents. The contents are reached through a ReferenceManager over a stream accessor,
 * and that manager is created lazily. On first use it becomes an empty in-memory stream for an
 * attachment with no persistent id yet, and otherwise comes from the repository's case data
 * accessor. SetAttachment and its two wrappers replace the contents, disposing any earlier manager
 * and flagging the new accessor as not yet in the repository. IsChanged and MarkAsSaved fold that
 * stream state into the entity's own change tracking.
 */
using System;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.Accessors;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.CSS.ToolBox;

namespace ObroRo.CodeStatDataModel.Entities
{
    /// <cc_begin_help>
    /// <exclude_from_help>true</exclude_from_help>
    /// </cc_begin_help>

#pragma warning disable 3010

    [ComDefaultInterface(typeof(ICaseAttachmentEntity))]
    [ProgId("RS10v1CsDataModel.CaseAttachmentEntity")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("D9EE22EF-D354-49AE-94A3-F121BBE41F45")]

    public class CaseAttachmentEntity : CompositeEntity, ICaseAttachmentEntity
    {
        // ReSharper disable InconsistentNaming
#pragma warning restore 3010

        internal static readonly EntityTreeManager.EntityIdScopeId EntityIdScopeId = new EntityTreeManager.EntityIdScopeId();
        /// <summary>
        /// Starts empty, gets a generated id in the first constructor, and is overwritten from the
        /// AttachmentID column when loading.
        /// </summary>
        private EntityId _caseAttachmentId = EntityId.Empty;
        private string _note = string.Empty;
        private string _displayedFileName = string.Empty;
        private long _fileSize;
        private DateTime _fileModificationTime;
        /// <summary>
        /// Created only on first access through CreateAttachmentStreamRefManager; IsChanged,
        /// MarkAsSaved and SetAttachment check IsInitialized first so they do not trigger that
        /// creation themselves.
        /// </summary>
        private readonly LazyInitializer<ReferenceManager<Stream>> _fileStreamManager;

        // Use this constructor if you are creating a new entity.
        public CaseAttachmentEntity(ICaseEntity parentCase)
            : base(parentCase.EntityTreeManager)
        {
            // An id is generated even on the loading path, because the data constructor runs this
            // one first and then replaces the id.
            GenerateNewId();
            ParentCase = parentCase;
            _fileStreamManager = new LazyInitializer<ReferenceManager<Stream>>(CreateAttachmentStreamRefManager);
        }

        // Use this constructor when loading entities from the database.
        // Note that you must pass a non-null dataRecord object.
        public CaseAttachmentEntity(ICaseEntity parentCase, IDataRecord dataRecord)
            : this(parentCase)
        {
            if (dataRecord == null)
            {
                throw new ArgumentNullException("dataRecord");
            }
            // The int AttachmentID column is mapped by the tree's state controller to an EntityId
            // in this class's scope, replacing the id generated by the chained constructor.
            _caseAttachmentId = EntityTreeManager.StateController.GetEntityId(EntityIdScopeId, (int)dataRecord["AttachmentID"]);
            // Note and DisplayedFileName are read with string.Empty as the fallback for a missing
            // value.
            _note = DataFieldHelper.GetNullableDataField<string>(dataRecord["Note"], string.Empty);
            _displayedFileName = DataFieldHelper.GetNullableDataField<string>(dataRecord["DisplayedFileName"], string.Empty);
            // FileSize and FileModificationTime are unboxed directly, so the record must hold a
            // boxed long and a DateTime; a DBNull or an int there throws an InvalidCastException.
            _fileSize = (long)dataRecord["FileSize"];
            _fileModificationTime = (DateTime)dataRecord["FileModificationTime"];
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Only the lazy holder is disposed, and only on an explicit dispose; the finally
                // makes sure the base class is disposed even if that throws.
                if (disposing && _fileStreamManager != null)
                {
                    _fileStreamManager.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private ReferenceManager<Stream> CreateAttachmentStreamRefManager()
        {
            // When the entity tree does not allow initialization, no manager is made, and
            // CreateAttachmentReference and GetAttachmentAccessor then return null.
            if (!EntityTreeManager.IsInitializationAllowed)
            {
                return null;
            }

            // An attachment never stored in the repository has nothing to load, so it starts with
            // an empty in-memory stream.
            if (_caseAttachmentId.IsPersistentIdEmpty())
            {
                return new ReferenceManager<Stream>(new InMemoryStreamAccessor(new MemoryStream()));
            }
            return new ReferenceManager<Stream>(RepositorySession.CaseDataAccessor.GetCaseAttachment(this));
        }
        
        public ICaseAttachmentEntity CreateCopy(ICaseEntity parentCaseForCopy)
        {
            // The copy gets a runtime-only form of this id and takes its values through the
            // setters. SetAttachment, without capture, writes the source stream to a new temp file
            // for it. MarkAsDirty then marks the copy as changed so it is saved. Reading the
            // source accessor creates this attachment's manager if it did not exist yet.
            var copy = new CaseAttachmentEntity(parentCaseForCopy)
            {
                _caseAttachmentId = _caseAttachmentId.ToRuntimeOnlyId(),
                Note = Note,
                DisplayedFileName = DisplayedFileName,
                FileSize = FileSize,
                FileModificationTime = FileModificationTime
            };
            copy.SetAttachment(GetAttachmentAccessor());
            copy.MarkAsDirty();
            return copy;
        }
        public ICaseEntity ParentCase { get; private set; }

        public string Note
        {
            get
            {
                return _note;
            }

            set
            {
                ChangePrimaryProperty(ref _note, value);
            }
        }

        public string DisplayedFileName
        {
            get
            {
                return _displayedFileName;
            }

            set
            {
                ChangePrimaryProperty(ref _displayedFileName, value);
            }
        }

        public long FileSize
        {
            get
            {
                return _fileSize;
            }

            set
            {
                ChangePrimaryProperty(ref _fileSize, value);
            }
        }

        public DateTime FileModificationTime
        {
            get
            {
                return _fileModificationTime;
            }

            set
            {
                ChangePrimaryProperty(ref _fileModificationTime, value);
            }
        }

        public IStreamReference CreateAttachmentReference()
        {
            // Each call returns a new StreamReference that counts as one more user of the shared
            // manager; it must be closed for the captured stream to be released.
            return _fileStreamManager.Value == null ? null : new StreamReference(_fileStreamManager.Value);
        }

        public IValueAccessor<Stream> GetAttachmentAccessor()
        {
            // Returns the shared accessor itself rather than a reference, so the manager's
            // reference count does not change.
            return _fileStreamManager.Value == null ? null : _fileStreamManager.Value.ValueAccessor;
        }

        public void SetAttachment(IValueAccessor<Stream> newStream, bool captureExistingFile = false)
        {
            var results = newStream;
            // By default the incoming contents are copied to a temp file named by the case data
            // accessor and wrapped in an accessor that deletes that file when disposed or
            // finalized, so the entity no longer depends on the caller's stream or file; with
            // capture set, the given accessor is used as it is.
            if (!captureExistingFile)
            {
                string tempName = RepositorySession.CaseDataAccessor.GetCaseAttachmentTempFileName(this);
                newStream.SaveCopy(tempName);
                results = new StreamedFileAccessor(tempName, true);
            }

            // Any earlier manager is disposed, releasing its captured value and closing its
            // accessor, before the new one takes its place.
            if (_fileStreamManager.IsInitialized)
            {
                _fileStreamManager.Value.Dispose();
            }
            // Marks the new contents as not yet stored in the repository; MarkAsSaved later resets
            // these flags.
            results.PendingChanges |= ValuePendingChanges.ValueIsNotInRepository;
            _fileStreamManager.SetValue(new ReferenceManager<Stream>(results));
        }

        public void SetAttachment(Stream newStream, bool captureExistingStream = false)
        {
            // With capture set, this stream itself becomes the attachment's contents; otherwise
            // its data is copied to a temp file.
            SetAttachment(new InMemoryStreamAccessor(newStream), captureExistingStream);
        }

        public void SetAttachmentFromFile(string fileName, bool updateFileInfo, bool captureExistingFile = false, bool deleteFileAfterUse = false)
        {
            // With updateFileInfo, name, size and last write time are read from the file on disk
            // and changed together with the contents inside one editing scope; a file named
            // report.pdf in any folder gives DisplayedFileName report.pdf.
            if (updateFileInfo)
            {
                var fileInfo = new FileInfo(fileName);
                using (EntityTreeManager.StartEditing())
                {
                    DisplayedFileName = fileInfo.Name;
                    FileSize = fileInfo.Length;
                    FileModificationTime = fileInfo.LastWriteTime;
                    SetAttachment(new StreamedFileAccessor(fileName, deleteFileAfterUse), captureExistingFile);   
                }
            }
            else
            {
                SetAttachment(new StreamedFileAccessor(fileName, deleteFileAfterUse), captureExistingFile);
            }
        }

        public override bool IsChanged()
        {
            // The stream state is consulted only once the lazy manager exists, so asking whether
            // the entity changed does not load the attachment.
            bool attachmentModified = _fileStreamManager.IsInitialized && _fileStreamManager.RawValue.HasPendingChanges;
            return attachmentModified || base.IsChanged();
        }

        public override void MarkAsSaved()
        {
            // Clearing the manager's flags also lets it drop a captured stream that no reference
            // is using.
            if (_fileStreamManager.IsInitialized)
            {
                _fileStreamManager.Value.MarkAsSaved();
            }
            base.MarkAsSaved();
        }
        
        #region IEntityWithId implementation

        /// <summary>
        /// Id changes go through the inherited helpers with the static scope shared by every
        /// CaseAttachmentEntity.
        /// </summary>
        public EntityId Id
        {
            get { return _caseAttachmentId; }
            set { ChangeId(EntityIdScopeId, ref _caseAttachmentId, value); }
        }

        public void SetPersistentId(int persistentId)
        {
            ChangePersistentId(EntityIdScopeId, ref _caseAttachmentId, persistentId);
        }

        public void GenerateNewId()
        {
            GenerateNewId(EntityIdScopeId, ref _caseAttachmentId);
        }

        #endregion
    }
}
