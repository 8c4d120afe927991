/*
 * Loads the full case behind a case summary on a background task and exposes formatted location,
 * record-id and site strings plus three pane view models for binding. The constructor requests the
 * first load; LoadAsync runs LoadCaseData off the calling thread and passes the result to
 * FinishLoading. On that first load FinishLoading installs new pane view models; on later loads it
 * updates the existing ones. The current entity is held through a reference-counted wrapper that
 * only SetCase replaces. Update compares a revision byte array with the held entity and reloads
 * only when they differ. ICaseProvider.ReloadCase loads synchronously, applies the result on a
 * given dispatcher, and returns a reference the caller must release.
 */
using System;
using System.Linq;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.CodeStat.UI.Controls.Shared.ViewModels;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ReferenceCounting;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CodeStatDataModel.Utils.Exceptions;

namespace ObroRo.CodeStat.UI.Controls.CaseList.ViewModels
{
    /// <summary>
    /// Provides details for a given case.
    /// </summary>
    public class CaseDetailsViewModel : LazyLoadableChildAsyncViewModel, ICaseProvider
    {
        /// <summary>
        /// Supplies the repository session and persistent id that LoadCase uses; the constructor
        /// rejects null, so it is never null afterwards.
        /// </summary>
        private readonly ICaseSummaryEntity _caseSummary;
        /// <summary>
        /// This object's own reference to the loaded entity. It is null before the first successful
        /// load, while a reload runs, after a failed load and after disposal.
        /// </summary>
        private RefCounted<ICaseEntity> _caseEntityRef;
        /// <summary>
        /// Locked for the whole of LoadCaseData and ReloadCase. While it is held, Update returns at
        /// once, so revision notices that arrive during a load are dropped rather than starting
        /// another reload.
        /// </summary>
        private readonly LockCounter _suppressUpdateCounter;

        /// <summary>
        /// Created only by a load with loadChildViewModels true, then updated in place by later
        /// loads, and disposed in Dispose.
        /// </summary>
        private ReportsPaneViewModel _reportsPaneViewModel;
        private CommentsPaneViewModel _commentsPaneViewModel;
        private AttachmentsPaneViewModel _attachmentsPaneViewModel;

        /// <summary>
        /// Display strings. After a failed load they are empty, and RecordIds may also be null when
        /// the entity formats no record ids.
        /// </summary>
        private string _mergedLocationInfo;
        private string _recordIds;
        private string _siteIdInfo;

        /// <summary>
        /// Only the public setters change these flags; none of the loading code touches them.
        /// </summary>
        private bool _isReportsPaneExpanded;
        private bool _isCommentsPaneExpanded;
        private bool _isAttachmentsPaneExpanded;

        /// <summary>
        /// Creates a new instance of the CaseDetailsViewModel class.
        /// </summary>
        /// <param name="rootContext">A root context instance.</param>
        /// <param name="caseSummary">Summary describing the case for which to display details.</param>
        public CaseDetailsViewModel(IRootContext rootContext, ICaseSummaryEntity caseSummary)
            : base(rootContext)
        {
            if (caseSummary == null)
            {
                throw new ArgumentNullException("caseSummary");
            }

            // Created before RequestLoad, because loading locks this counter.
            _suppressUpdateCounter = new LockCounter();

            _caseSummary = caseSummary;

            // Requests the first load from the base class. LoadAsync is the override that supplies
            // that work, and it also builds the pane view models.
            RequestLoad();
        }

        /// <summary>
        /// The isExpanded property to expand or collapse ReportsPane
        /// </summary>
        public bool IsReportsPaneExpanded
        {
            get
            {
                return _isReportsPaneExpanded;
            }
            set
            {
                ChangeValueProperty("IsReportsPaneExpanded", ref _isReportsPaneExpanded, value);
            }
        }

        /// <summary>
        /// The isExpanded property to expand or collapse CommentsPane
        /// </summary>
        public bool IsCommentsPaneExpanded
        {
            get
            {
                return _isCommentsPaneExpanded;
            }
            set
            {
                ChangeValueProperty("IsCommentsPaneExpanded", ref _isCommentsPaneExpanded, value);
            }
        }

        /// <summary>
        /// The isExpanded property to expand or collapse AttachmentsPane
        /// </summary>
        public bool IsAttachmentsPaneExpanded
        {
            get
            {
                return _isAttachmentsPaneExpanded;
            }
            set
            {
                ChangeValueProperty("IsAttachmentsPaneExpanded", ref _isAttachmentsPaneExpanded, value);
            }
        }

        /// <summary>
        /// A view model for list of reports.
        /// </summary>
        public ReportsPaneViewModel ReportsPaneViewModel
        {
            get
            {
                return _reportsPaneViewModel;
            }
            private set
            {
                ChangeRefProperty("ReportsPaneViewModel", ref _reportsPaneViewModel, value);
            }
        }

        /// <summary>
        /// A view model for list of case comments.
        /// </summary>
        public CommentsPaneViewModel CommentsPaneViewModel
        {
            get
            {
                return _commentsPaneViewModel;
            }
            private set
            {
                ChangeRefProperty("CommentsPaneViewModel", ref _commentsPaneViewModel, value);
            }
        }

        /// <summary>
        /// A view model for list of attachments.
        /// </summary>
        public AttachmentsPaneViewModel AttachmentsPaneViewModel
        {
            get
            {
                return _attachmentsPaneViewModel;
            }
            private set
            {
                ChangeRefProperty("AttachmentsPaneViewModel", ref _attachmentsPaneViewModel, value);
            }
        }

        /// <summary>
        /// A merged location info.
        /// </summary>
        public string MergedLocationInfo
        {
            get
            {
                return _mergedLocationInfo;
            }
            private set
            {
                ChangeRefProperty("MergedLocationInfo", ref _mergedLocationInfo, value);
            }
        }

        /// <summary>
        /// A value indicating whether the MergedLocationInfo property has no value.
        /// </summary>
        [DependsOnProperty("MergedLocationInfo")]
        public bool IsMergedLocationInfoEmpty
        {
            get
            {
                // Treats both null and the empty string as empty, matching what the Get helpers
                // can return.
                return String.IsNullOrEmpty(_mergedLocationInfo);
            }
        }

        /// <summary>
        /// Site ID number to be displayed as info item.
        /// </summary>
        public string SiteIdInfo
        {
            get
            {
                return _siteIdInfo;
            }
            private set
            {
                ChangeRefProperty("SiteIdInfo", ref _siteIdInfo, value);
            }
        }

        /// <summary>
        /// A value indicating whether the SiteIdInfo property has no value.
        /// </summary>
        [DependsOnProperty("SiteIdInfo")]
        public bool IsSiteIdInfoEmpty
        {
            get
            {
                return String.IsNullOrEmpty(_siteIdInfo);
            }
        }

        /// <summary>
        /// A formatted value of the current record ID.
        /// </summary>
        public string RecordIds
        {
            get
            {
                return _recordIds;
            }
            private set
            {
                ChangeRefProperty("RecordIds", ref _recordIds, value);
            }
        }

        /// <summary>
        /// A value indicating whether the RecordIds property has no value.
        /// </summary>
        [DependsOnProperty("RecordIds")]
        public bool IsRecordIdsFieldEmpty
        {
            get
            {
                return String.IsNullOrEmpty(_recordIds);
            }
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        /// <param name="disposing">A value indicating whether Dispose was called by user code.</param>
        protected override void Dispose(bool disposing)
        {
            // Makes a second Dispose call do nothing.
            if (IsDisposed)
            {
                return;
            }

            try
            {
                // Pane view models and the case reference are released only on an explicit
                // Dispose, not from a finalizer.
                if (disposing)
                {
                    if (ReportsPaneViewModel != null)
                    {
                        ReportsPaneViewModel.Dispose();
                    }
                    if (CommentsPaneViewModel != null)
                    {
                        CommentsPaneViewModel.Dispose();
                    }
                    if (AttachmentsPaneViewModel != null)
                    {
                        AttachmentsPaneViewModel.Dispose();
                    }

                    // Releases the held entity reference and leaves the field null.
                    SetCase(null);
                }
            }
            finally
            {
                // Runs in finally so that base disposal still happens if a pane's Dispose throws.
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Updates the details.
        /// </summary>
        public void Update(byte[] newRevision)
        {
            if (newRevision == null)
            {
                throw new ArgumentNullException("newRevision");
            }

            // The check runs before anything is queued, so an update that arrives during a load is
            // discarded, not deferred.
            if (_suppressUpdateCounter.IsLocked)
            {
                return;
            }

            RunWhenLoaded(() =>
            {
                // Compares revisions byte by byte. A held revision {1,2} with a new revision {1,2}
                // gives no reload; {1,3} gives a reload. When nothing is held, for example after a
                // failed load, it always reloads.
                if (_caseEntityRef != null && _caseEntityRef.Value.Revision.SequenceEqual(newRevision))
                {
                    return; // no change
                }

                ReloadAsync();
            });
        }

        /// <summary>
        /// Replaces the held reference with a copy of the one passed. The caller keeps ownership of
        /// its own wrapper and must dispose it. It returns early when the wrapper is the same or
        /// wraps the same entity object, so the current reference is not released and taken again.
        /// Passing null only releases.
        /// </summary>
        private void SetCase(RefCounted<ICaseEntity> caseEntityRef)
        {
            if (Object.ReferenceEquals(_caseEntityRef, caseEntityRef)
                || (_caseEntityRef != null && caseEntityRef != null && Object.ReferenceEquals(_caseEntityRef.Value, caseEntityRef.Value))
               )
            {
                return;
            }

            if (_caseEntityRef != null)
            {
                _caseEntityRef.Dispose();
            }

            // CopyReference gives this object its own reference. The using blocks in FinishLoading
            // and ReloadCase can then dispose their wrappers without releasing the entity held
            // here.
            _caseEntityRef = (caseEntityRef != null ? caseEntityRef.CopyReference() : null);
        }

        private static string GetMergedLocationInfo(ICaseEntity caseEntity)
        {
            // Gathers the LocationInfo of each device patient record whose IsFilled is true, in
            // record order.
            var locationInfos = caseEntity.DevicePatientRecords.Select(
                dpr => new {dpr, li = dpr.LocationInfo}
            ).Where(a => a.li.IsFilled).Select(a => a.li).ToArray();

            // Aggregate without a seed needs at least one element, so an empty result is handled
            // here first.
            if (locationInfos.Length == 0)
            {
                return String.Empty;
            }

            // Formats each info and joins them with line breaks. Two filled infos that format as A
            // and B give "A", a newline, then "B".
            return locationInfos.Select(LocationInfoFormatter.Format).Aggregate((current, next) => current + Environment.NewLine + next);
        }

        private static string GetRecordIds(ICaseEntity loadedCase)
        {
            string tmpStr = loadedCase.FormatRecordIds();
            // A null or empty result is returned unchanged, so the property can become null.
            if (String.IsNullOrEmpty(tmpStr))
            {
                return tmpStr;
            }

            // Wraps the non-empty ids in the localized format string.
            return String.Format(Resources.LocalizableCaseListStrings.RecordIdsFormatString, tmpStr);
        }

        private static string GetSiteIdInfo(ICaseEntity caseEntity)
        {
            string rawSiteId = caseEntity.Site;

            // A missing site becomes String.Empty, unlike GetRecordIds, which passes null through.
            if (String.IsNullOrEmpty(rawSiteId))
            {
                return String.Empty;
            }

            return String.Format(Resources.LocalizableCaseListStrings.SiteIdInfoFormatString, rawSiteId);
        }

        protected override void LoadAsync()
        {
            // Passes loadChildViewModels true, so the first FinishLoading has pane view models to
            // install.
            AsyncTaskManager.RunAsyncTask(
                delegate() { return LoadCaseData(EntityLoadMode.ReadOnlyWithoutLock, loadChildViewModels: true); },
                FinishLoading
            );
        }

        private void ReloadAsync()
        {
            // Drops the old entity before loading and marks the state as loading. Existing pane
            // view models are kept, because FinishLoading updates them with the new entity.
            SetCase(null);

            SetLoadingInProgress();

            AsyncTaskManager.RunAsyncTask(
                delegate() { return LoadCaseData(EntityLoadMode.ReadOnlyWithoutLock, loadChildViewModels: false); },
                FinishLoading
            );
        }

        /// <summary>
        /// Runs inside the background task and never throws. Any failure becomes a CaseData with
        /// Error set and empty display strings.
        /// </summary>
        private CaseData LoadCaseData(EntityLoadMode loadMode, bool loadChildViewModels)
        {
            ICaseEntity caseEntity = null;

            try
            {
                using (_suppressUpdateCounter.Lock())
                {
                    caseEntity = LoadCase(loadMode);

                    var caseData = new CaseData
                    {
                        CaseEntity = caseEntity,
                        MergedLocationInfo = GetMergedLocationInfo(caseEntity),
                        RecordIds = GetRecordIds(caseEntity),
                        SiteIdInfo = GetSiteIdInfo(caseEntity)
                    };

                    // Pane view models are built here, off the calling thread, only for the first
                    // load.
                    if (loadChildViewModels)
                    {
                        caseData.ReportsVM = new ReportsPaneViewModel(RootContext, caseEntity.DevicePatientRecords, true, true);
                        caseData.CommentsVM = new CommentsPaneViewModel(RootContext, caseEntity.Comments, this);
                        caseData.AttachmentsVM = new AttachmentsPaneViewModel(RootContext, caseEntity.Attachments, true, this);
                    }

                    return caseData;
                }
            }
            catch (Exception e)
            {
                // If the entity was loaded but a later step failed, the entity is disposed here,
                // since no CaseData carries it out.
                if (caseEntity != null)
                {
                    caseEntity.Dispose();
                }

                var caseData = new CaseData
                {
                    Error = e,
                    MergedLocationInfo = String.Empty,
                    RecordIds = String.Empty,
                    SiteIdInfo = String.Empty
                };

                return caseData;
            }
        }

        /// <summary>
        /// Applies a load result. Errors go to SetLoadingError; otherwise the entity goes to
        /// SetCase, then panes and strings are set before loading is marked finished.
        /// </summary>
        private void FinishLoading(CaseData caseData)
        {
            if (caseData.Error != null)
            {
                SetLoadingError(caseData.Error);
                return;
            }

            try
            {
                // SetCase keeps its own copy of this new wrapper, which is released here.
                using (var caseEntityRef = new DisposableRefCounted<ICaseEntity>(caseData.CaseEntity))
                {
                    SetCase(caseEntityRef);
                }

                // On the first load the field is null and the new view model is installed. After
                // ReloadAsync, ReportsVM is null and the existing pane is updated instead. The two
                // blocks below follow the same rule.
                if (_reportsPaneViewModel == null)
                {
                    ReportsPaneViewModel = caseData.ReportsVM;
                }
                else
                {
                    _reportsPaneViewModel.Update(caseData.CaseEntity.DevicePatientRecords);
                }

                if (_commentsPaneViewModel == null)
                {
                    CommentsPaneViewModel = caseData.CommentsVM;
                }
                else
                {
                    _commentsPaneViewModel.Update(caseData.CaseEntity.Comments);
                }

                if (_attachmentsPaneViewModel == null)
                {
                    AttachmentsPaneViewModel = caseData.AttachmentsVM;
                }
                else
                {
                    _attachmentsPaneViewModel.Update(caseData.CaseEntity.Attachments);
                }

                MergedLocationInfo = caseData.MergedLocationInfo;
                RecordIds = caseData.RecordIds;
                SiteIdInfo = caseData.SiteIdInfo;
                // Called only after every pane and string has been updated, so the loaded state
                // never shows partial data.
                SetLoadingFinished(loadingFailed: false, loadingError: null);
            }
            catch (Exception e)
            {
                // A failure while applying the result turns the load into an error state as well.
                SetLoadingError(e);
            }
        }

        private void SetLoadingError(Exception error)
        {
            // A missing case gets its own message, CaseNotFountInRepository. Any other error gets
            // the format string filled with a short exception message.
            var notFoundError = (error as EntityDoesNotExistException);
            string reasonDetails = (notFoundError != null  
                ? Resources.LocalizableCaseListStrings.CaseNotFountInRepository
                : String.Format(Resources.LocalizableCaseListStrings.CannotLoadCaseInfoFormatString, AppEventLogger.GetShortExceptionMessage(error))
            );

            // A failed load is reported as failed, with the reason as its error.
            SetLoadingFinished(loadingFailed: true, loadingError: reasonDetails);
        }

        private ICaseEntity LoadCase(EntityLoadMode loadMode)
        {
            // Loads by persistent id through the summary's repository session, using the caller's
            // load mode.
            return _caseSummary.RepositorySession.CaseDataAccessor.LoadCase(_caseSummary.CasePersistentId, loadMode);
        }

        RefCounted<ICaseEntity> ICaseProvider.ReloadCase(System.Windows.Threading.Dispatcher uiThreadDispatcher, EntityLoadMode loadMode)
        {
            // Holds the suppress lock for the whole synchronous load and apply, so Update cannot
            // start a competing reload.
            using (_suppressUpdateCounter.Lock())
            {
                Action updateAction = null;

                // This wrapper is released when the block ends. SetCase and the returned
                // CopyReference each take their own references, so both stay valid.
                using (var caseEntityRef = new DisposableRefCounted<ICaseEntity>(LoadCase(loadMode)))
                {
                    try
                    {
                        // Runs on the given dispatcher's thread. It updates all three existing
                        // panes directly, so it expects a first load to have created them.
                        RunWithDispatcher(uiThreadDispatcher, updateAction = () =>
                        {
                            SetCase(caseEntityRef);
                            _reportsPaneViewModel.Update(caseEntityRef.Value.DevicePatientRecords);
                            _commentsPaneViewModel.Update(caseEntityRef.Value.Comments);
                            _attachmentsPaneViewModel.Update(caseEntityRef.Value.Attachments);
                            MergedLocationInfo = GetMergedLocationInfo(caseEntityRef.Value);
                            RecordIds = GetRecordIds(caseEntityRef.Value);
                            SiteIdInfo = GetSiteIdInfo(caseEntityRef.Value);
                        });
                    }
                    catch (Exception e)
                    {
                        // Marks loading in progress, then reports the error, the same order a
                        // failed ReloadAsync goes through.
                        SetLoadingInProgress();
                        SetLoadingError(e);
                    }

                    // Returned even when applying failed. The caller owns this reference and must
                    // dispose it.
                    return caseEntityRef.CopyReference();
                }
            }
        }

        private static void RunWithDispatcher(System.Windows.Threading.Dispatcher dispatcher, Action action)
        {
            // Dispatcher.Invoke runs the action synchronously on that dispatcher's thread and
            // rethrows its exceptions to this caller. With no dispatcher, the action runs on the
            // current thread.
            if (dispatcher != null)
            {
                dispatcher.Invoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Carries one load result from the background task to FinishLoading. Either Error is set
        /// or CaseEntity is, and the pane view models are filled only on the first load.
        /// </summary>
        private class CaseData
        {
            public Exception Error { get; set; }

            public ReportsPaneViewModel ReportsVM { get; set; }
            public CommentsPaneViewModel CommentsVM { get; set; }
            public AttachmentsPaneViewModel AttachmentsVM { get; set; }

            public ICaseEntity CaseEntity { get; set; }
            public string MergedLocationInfo { get; set; }
            public string RecordIds { get; set; }
            public string SiteIdInfo { get; set; }
        }
    }
}
