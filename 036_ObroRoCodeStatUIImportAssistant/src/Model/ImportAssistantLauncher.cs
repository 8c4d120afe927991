/*
 * Opens the import assistant for one stored case. It loads the case writable with a lock, gets its
 * cognate cases from the repository session, and stops if the case itself is not among them. When
 * there is no other cognate case, the case is saved and, if it needs no assistance, a status
 * message is posted through the dispatcher. Otherwise the first other cognate case is also loaded
 * with a lock, both go into an ImportAssistantSession, and a blocking popup is queued on the
 * dispatcher. From then on the popup's Finished handler, not this method, disposes the two cases.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;
using ObroRo.CodeStat.UI.ImportAssistant.ViewModels;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;

namespace ObroRo.CodeStat.UI.ImportAssistant.Model
{
    public static class ImportAssistantLauncher
    { 
        /// <summary>
        /// The popup is only queued through dispatcher.BeginInvoke, so this method returns without
        /// waiting for the user.
        /// </summary>
        public static void LaunchImportAssistant(IRootContext rootContext, Dispatcher dispatcher, IDatabaseRepositorySession repositorySession, int casePersistentId, UIPropertyBag caseMergeUiSettings)
        {
            if (rootContext == null)
                throw new ArgumentNullException("rootContext");
            if (dispatcher == null)
                throw new ArgumentNullException("dispatcher");
            if (repositorySession == null)
                throw new ArgumentNullException("repositorySession");

            var importingCase = repositorySession.CaseDataAccessor.LoadCase(casePersistentId, EntityLoadMode.WritableWithLock);
            try
            {
                var cognateCases = repositorySession.FindCognateCases(importingCase).ToArray();
                // SingleOrDefault returns null when the case is not among its own cognates, and
                // throws if it appears more than once.
                var release = cognateCases.SingleOrDefault(cc => cc.CasePersistentId == casePersistentId);

                if (release == null)
                    return;

                // Example: cognate ids 5, 8 and 9 with casePersistentId 5 give candidates 8 and 9.
                var candidateCases = cognateCases.Where(cc => cc.CasePersistentId != casePersistentId).ToArray();
                if(candidateCases.Length == 0)
                {
                    // MarkAsDirty makes the save write the case even though nothing was edited
                    // here.
                    importingCase.MarkAsDirty();
                    importingCase.RepositorySession.CaseDataAccessor.SaveCase(importingCase, false);

                    if(!importingCase.NeedsAssistance)
                        dispatcher.BeginInvoke(new Action(() => ApplicationWideServices.Lookup<IUserInteractionService>().DisplayStatus(Resources.LocalizableStrings.ImportAssistantNoAssistantNeedMessage, MessageBoxImage.Information)));

                    return;
                }

                // The case is a duplicate by patient and incident ids only if every cognate case matches by these ids and not by dpr or record ids.
                var isDuplicatedByPatientAndIncidentIds = candidateCases.All(c => c.MatchByPatientAndIncidentId == true && c.MatchByDprIdOrRecordId != true);
                // Only the first candidate is loaded and compared. In the example above that is
                // case 8.
                var nonReleased = repositorySession.CaseDataAccessor.LoadCase(candidateCases[0].CasePersistentId, EntityLoadMode.WritableWithLock);
                try
                {
                    var importAssistantSession = new ImportAssistantSession(repositorySession, importingCase, nonReleased, isDuplicatedByPatientAndIncidentIds);
                    var rootContainer = new PopupRootContextViewModel();
                    var viewModel = new ImportAssistantViewModel(rootContainer, importAssistantSession, caseMergeUiSettings);
                    rootContainer.PopupViewModel = viewModel;
                    // The Finished handler captures these copies, because importingCase and
                    // nonReleased are set to null below.
                    var localImportingCase = importingCase;
                    var cognateCase = nonReleased;
                    viewModel.Finished +=
                        (s, e) =>
                        {
                            rootContext.RemoveBlockingPopupViewModel(rootContainer);
                            try
                            {
                                localImportingCase.Dispose();
                            }
                            finally
                            {
                                cognateCase.Dispose();
                            }
                        };
                    dispatcher.BeginInvoke(new Action(() => rootContext.EnqueueBlockingPopupViewModel(rootContainer)));
                    // Clearing these hands ownership to the Finished handler, so the finally
                    // blocks do not dispose cases that the popup still uses. If anything above
                    // throws first, the finally blocks dispose them instead.
                    importingCase = null;
                    nonReleased = null;
                }
                finally
                {
                    if (nonReleased != null)
                        nonReleased.Dispose();
                }
            }
            finally
            {
                if (importingCase != null)
                    importingCase.Dispose();
            }
        }
    }
}

namespace ObroRo.CodeStat.UI.ImportAssistant
{
    public class LocalResourceDictionary : ResourceDictionary
    {
        public LocalResourceDictionary()
        {
        }
    }
}
