/*
 * Exports several cases through one exporter preset, one case per iteration of the base iterative
 * operation. The constructor creates the exporter from the preset settings and starts it. Each
 * iteration obtains a full case entity and converts it to a case file for the exporter. After the
 * last iteration the exporter is finished, while progress switches to indeterminate and cancel is
 * blocked. A case that no longer exists is logged as a warning and skipped; a failed export
 * cancels the remaining iterations if cancel is still allowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;
using ObroRo.CodeStat.UI.Controls.CaseList.Resources;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ComHelpers;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.LifeNetExporters;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.Shared.ViewModels
{
    /// <summary>
    /// Manages exporting cases using a specified export preset, where each case is exported one by one.
    /// </summary>
    public sealed class ExportCasesOperationViewModel : IterativeCancelableOperationViewModel<ExportCasesOperationViewModel.ExportingCase>
    {
        /// <summary>
        /// Created once per operation; Start, then Export for each case, then Finish run in that
        /// order.
        /// </summary>
        readonly IExporterPreset _exporter;

        /// <summary>
        /// Set once the final work begins; it makes progress indeterminate and blocks cancel.
        /// </summary>
        bool _isExportFinishing;

        ExportCasesOperationViewModel(IRootContext rootContext, IExporterPresetSettings presetSettings, IEnumerable<ExportingCase> casesToExport)
            : base(rootContext, LocalizableCaseListStrings.CasesExportingOperationLabel, casesToExport)
        {
            if (presetSettings == null)
                throw new ArgumentNullException("presetSettings");

            _exporter = presetSettings.CreatePreset();

            // Tells the exporter whether more than one case is coming: one case gives
            // Start(false), two or more give Start(true). This relies on TargetItems being filled
            // by the base constructor, which runs before this body.
            _exporter.Start(TargetItems.Count > 1);
        }

        /// <summary>
        /// Both public constructors wrap each item in an ExportingCase, so iterations handle full
        /// entities and summaries the same way.
        /// </summary>
        public ExportCasesOperationViewModel(IRootContext rootContext, IExporterPresetSettings presetSettings, IEnumerable<ICaseEntity> casesToExport)
            : this(rootContext, presetSettings, casesToExport.Select((c) => new ExportingCase(c))) { }

        public ExportCasesOperationViewModel(IRootContext rootContext, IExporterPresetSettings presetSettings, IEnumerable<ICaseSummaryEntity> casesToExport)
            : this(rootContext, presetSettings, casesToExport.Select((c) => new ExportingCase(c))) { }

        /// <summary>
        /// Gets a localized message describing the progress.
        /// </summary>
        protected override string FormatProgressString(int currentItem, int totalItems)
        {
            // For example, (3, 10) fills the format string's first two placeholders with 3 and 10.
            return string.Format(LocalizableCaseListStrings.ExportingCaseProgressFormatString, currentItem, totalItems);
        }

        /// <summary>
        /// Loads the case and performs the export.
        /// </summary>
        protected override void RunIteration(ExportingCase target, Dispatcher dispatcher)
        {
            ICaseEntity caseEntity;
            // Only a case loaded here is owned and disposed by this method; a passed-in entity
            // belongs to the caller.
            bool disposeOfCaseEntity = false;
            try
            {
                if (target.CaseEntity != null)
                    caseEntity = target.CaseEntity;
                else
                {
                    // Loads the case read-only and without a lock, through the summary's own
                    // repository session.
                    caseEntity = target.CaseSummaryEntity.RepositorySession.CaseDataAccessor.LoadCase(target.CaseSummaryEntity.CasePersistentId, EntityLoadMode.ReadOnlyWithoutLock);
                    disposeOfCaseEntity = true;
                }
            }
            catch (EntityDoesNotExistException)
            {
                // Only the summary path loads a case, so the summary's patient and incident IDs
                // identify the missing case. The method then returns and the next iteration
                // proceeds.
                string message = string.Format(LocalizableCaseListStrings.ExportingCaseIsNotFoundFormatString, target.CaseSummaryEntity.UserEnteredPatientId, target.CaseSummaryEntity.UserEnteredIncidentId);
                AddLogEntry(dispatcher, OperationLogMessageViewModel.MessageType.Warning, message);
                return;
            }

            try
            {
                // Converts the case into a case file object whose wrapper releases it at the end
                // of the using block.
                using (DisposableCom<ILNCaseFile> pilotCase = new DisposableCom<ILNCaseFile>(SYSALIOHelper.SaveCaseToSYSALIO(caseEntity)))
                {
                    try
                    {
                        // A false result cancels the rest of the run when cancel is still allowed;
                        // cases already exported stay exported.
                        bool successfulExport = _exporter.Export(pilotCase.Value);
                        if (!successfulExport && CancelCommand.CanExecute(null))
                            CancelCommand.Execute(null);
                    }
                    finally
                    {
                        // Clears the case file even if Export throws, before the wrapper releases
                        // it.
                        pilotCase.Value.Clear();
                    }
                }
            }
            finally
            {
                if (disposeOfCaseEntity)
                    caseEntity.Dispose();
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the operation can be cancelled.
        /// </summary>
        protected override bool CanRequestCancel()
        {
            // Once the exporter is finishing, cancel is refused so that Finish is not interrupted.
            return base.CanRequestCancel() && !_isExportFinishing;
        }

        /// <summary>
        /// Gets a value that indicates whether the progress can be determined for the operation.
        /// </summary>
        public override bool IsProgressIndeterminate
        {
            get
            {
                return _isExportFinishing;
            }
        }

        /// <summary>
        /// Invoked after all iterations are complete to perform any final work for the operation.
        /// </summary>
        protected override void OnIterationsFinished(Dispatcher dispatcher)
        {
            try
            {
                // Set before the UI update, so the notified IsProgressIndeterminate reads true.
                _isExportFinishing = true;
                // Invoke waits for the UI update to finish, so the finishing message is shown
                // before Finish starts.
                dispatcher.Invoke(new Action(() =>
                                      {
                                          SetProgress(100, LocalizableCaseListStrings.FinishingExport);
                                          NotifyPropertyChanged(ReflectionHelper.GetPropertyName(this, (ExportCasesOperationViewModel expcov) => expcov.IsProgressIndeterminate));
                                      }));
                _exporter.Finish();
            }
            catch (Exception e)
            {
                // A failure in Finish is logged and shown in the operation log instead of
                // propagating.
                ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogError(e, LogCategory.UserInterface);
                AddLogEntry(dispatcher, OperationLogMessageViewModel.MessageType.Error, AppEventLogger.GetShortExceptionMessage(e, true));
            }

        }

        /// <summary>
        /// Holds either a full entity or a summary; whichever constructor is used sets one and
        /// leaves the other null.
        /// </summary>
        public struct ExportingCase
        {
            public ICaseEntity CaseEntity { get; private set; }
            public ICaseSummaryEntity CaseSummaryEntity { get; private set; }

            public ExportingCase(ICaseEntity caseEntity)
                : this()
            {
                CaseEntity = caseEntity;
            }

            public ExportingCase(ICaseSummaryEntity caseSummaryEntity)
                : this()
            {
                CaseSummaryEntity = caseSummaryEntity;
            }
        }
    }
}
