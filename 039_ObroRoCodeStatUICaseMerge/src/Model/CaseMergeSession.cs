/*
 * Runs the merge of two cases, as described by a merge context, into either a newly created case
 * or the first original case, according to MergeTarget. Merge first records both cases' record
 * ids, then takes one of two paths: MergeToNew creates, fills and saves a fresh case, while
 * MergeToExisting writes the merge into the first case, then unlocks, deletes and disposes the
 * second. Both paths end in a single info log entry built from the ids taken before the merge.
 * Merge throws unless MergeTarget is one of the two supported values, but it does not call
 * CanMerge itself.
 */
using System;
using ObroRo.CodeStat.CaseMerge;
using ObroRo.CodeStat.CaseMerge.Actions.Abstract;
using ObroRo.CodeStat.UI.CaseMerge.Resources;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;


namespace ObroRo.CodeStat.UI.CaseMerge.Model
{
    public partial class CaseMergeSession
    {
        private readonly CaseMergeContext _mergeContext;
        private readonly IRepositorySession _targetRepositorySession;
        private readonly Func<ICaseEntity> _createNewCase;
        private readonly Action<int> _deleteCase;
        /// <summary>
        /// Filled at the start of Merge and read by LogCasesMerged, so the log shows each case as
        /// it was before the merge changed or disposed it.
        /// </summary>
        private string _firstCaseRecordIdsBeforeMerge;
        private string _secondCaseRecordIdsBeforeMerge;


        /// <summary>
        /// Every argument is required; a null one throws ArgumentNullException before any field is
        /// set.
        /// </summary>
        public CaseMergeSession(IRepositorySession targetRepositorySession, Func<ICaseEntity> createNewCase,
                                Action<int> deleteCase, CaseMergeContext mergeContext)
        {
            if (targetRepositorySession == null) throw new ArgumentNullException("targetRepositorySession");
            if (createNewCase == null) throw new ArgumentNullException("createNewCase");
            if (deleteCase == null) throw new ArgumentNullException("deleteCase");
            if (mergeContext == null) throw new ArgumentNullException("mergeContext");

            _targetRepositorySession = targetRepositorySession;
            _createNewCase = createNewCase;
            _deleteCase = deleteCase;
            _mergeContext = mergeContext;
        }

        /// <summary>
        /// New cases are created and original cases deleted through the target database session.
        /// </summary>
        public CaseMergeSession(IDatabaseRepositorySession targetRepositorySession, CaseMergeContext mergeContext)
            : this(targetRepositorySession, targetRepositorySession.CreateNewCase, targetRepositorySession.DeleteCase, mergeContext)
        {
        }

        /// <summary>
        /// The merge context is built from the two cases here, so callers only pass the entities.
        /// </summary>
        public CaseMergeSession(IDatabaseRepositorySession targetRepositorySession, ICaseEntity firstCase,
                                ICaseEntity secondCase)
            : this(targetRepositorySession, CaseMergeManager.MergeCases(firstCase, secondCase, true))
        {
        }

        private string MergeToNew()
        {
            // The new case is disposed when the block ends, after it has been saved and its record
            // ids read.
            using (var newCase = _createNewCase())
            {
                _mergeContext.Merge(newCase);
                _targetRepositorySession.CaseDataAccessor.SaveCase(newCase, false);
                return newCase.FormatRecordIds();
            }
        }

        private string MergeToExisting()
        {
            // The merge is written into the first case and saved through that case's own
            // repository session, which need not be the target session.
            _mergeContext.Merge(_mergeContext.FirstCase);
            _mergeContext.FirstCase.RepositorySession.CaseDataAccessor.SaveCase(_mergeContext.FirstCase, false);
            // The second case is unlocked before it is deleted by its persistent id and disposed,
            // so it must not be used afterwards.
            _targetRepositorySession.CaseDataAccessor.UnlockCase(_mergeContext.SecondCase);
            _deleteCase(_mergeContext.SecondCase.Id.Persistent);
            _mergeContext.SecondCase.Dispose();

            // After the second case is gone, the first case is marked dirty and saved a second
            // time.
            _mergeContext.FirstCase.MarkAsDirty();
            _mergeContext.FirstCase.RepositorySession.CaseDataAccessor.SaveCase(_mergeContext.FirstCase, false);
            
            return _mergeContext.FirstCase.FormatRecordIds();
        }


        public ICaseEntity FirstCase
        {
            get { return _mergeContext.FirstCase; }
        }

        public ICaseEntity SecondCase
        {
            get { return _mergeContext.SecondCase; }
        }

        public ICaseField[] GetFields()
        {
            return _mergeContext.GetFields();
        }

        public MergeTarget MergeTarget { get; set; }

        /// <summary>
        /// Both conditions must hold: a supported target and a context that reports it can merge.
        /// </summary>
        public bool CanMerge()
        {
            return ((MergeTarget == MergeTarget.CreateNewCase) || (MergeTarget == MergeTarget.ReplaceOriginalCases))
                   && _mergeContext.CanMerge();
        }

        public void Merge()
        {
            string newCaseRecordIds;
            // The ids are read before either path runs, because both paths change the cases and
            // MergeToExisting disposes the second one.
            _firstCaseRecordIdsBeforeMerge = _mergeContext.FirstCase.FormatRecordIds();
            _secondCaseRecordIdsBeforeMerge = _mergeContext.SecondCase.FormatRecordIds();

            switch (MergeTarget)
            {
                case MergeTarget.CreateNewCase:
                    newCaseRecordIds = MergeToNew();
                    break;
                case MergeTarget.ReplaceOriginalCases:
                    newCaseRecordIds = MergeToExisting();
                    break;
                default:
                    throw new InvalidOperationException();
            }

            LogCasesMerged(newCaseRecordIds);
        }


        private void LogCasesMerged(string newCaseRecordIds)
        {
            var firstCaseRecordIds = _firstCaseRecordIdsBeforeMerge;
            var secondCaseRecordIds = _secondCaseRecordIdsBeforeMerge;

            string logMessageTemplate;
            // The template depends on the target and on whether the two id strings are equal. For
            // example, two cases that both format as "12" merged into a new case use
            // SimilarCasesMergedToNewCase. The arguments are, in order, the first case's ids, the
            // second case's ids and the merged case's ids.
            if (MergeTarget == MergeTarget.CreateNewCase)
                logMessageTemplate = firstCaseRecordIds == secondCaseRecordIds
                                         ? LocalizableStrings.SimilarCasesMergedToNewCase
                                         : LocalizableStrings.DifferentCasesMergedToNewCase;
            else
                logMessageTemplate = firstCaseRecordIds == secondCaseRecordIds
                                         ? LocalizableStrings.SimilarCasesMergedToFirstCase
                                         : LocalizableStrings.DifferentCasesMergedToFirstCase;

            var logMessage = string.Format(logMessageTemplate, firstCaseRecordIds, secondCaseRecordIds, newCaseRecordIds);
            ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogInfo(logMessage);
        }
    }
}
