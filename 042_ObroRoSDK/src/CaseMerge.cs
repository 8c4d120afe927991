/*
 * Merges two case files into a new output case file, reachable both as a static method and through
 * the COM interface. Record ids are filled in on both inputs first. The merge manager then
 * compares the cases, and any conflicts are handled by the chosen policy: pick a side, give up, or
 * hand the merge to a wizard window. The wizard is built on a separate STA thread, while the
 * calling thread polls its view model. Wait windows and the saved flag travel between the two
 * threads through a shared context object.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using ObroRo.CodeStat.CaseMerge;
using ObroRo.CodeStat.CaseMerge.Actions;
using ObroRo.CodeStat.CaseMerge.Actions.Abstract;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;
using ObroRo.CodeStat.UI.CaseMerge;
using ObroRo.CodeStat.UI.CaseMerge.ViewModels;
using ObroRo.CodeStat.UI.Controls.MainWindow.Views;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.ZalleNo;
using ObroRo.CSS.ToolBox.Events;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.SDK.Exceptions;
using ObroRo.SDK.Resources;
using ObroRo.SDK.UI;

namespace ObroRo.SDK
{
    /// <summary>
    /// Provides access to SequenceCAP files.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ICaseMerge))]
    [Guid("E8CE6CFB-F553-41DB-ADF9-774687D52397")]
    [ProgId("SDK10.CaseMerge")]
    public class CaseMerge : SdkObject, ICaseMerge
    {
        /// <summary>
        /// Shared by the calling thread's polling loop and the handlers raised from the wizard. The
        /// popup handler writes WaitWindow, and the CaseSaved handler sets CaseFileSaved.
        /// </summary>
        private class MergeWizardContext
        {
            public Window WaitWindow;

            public bool CaseFileSaved;
        }

        /// <summary>
        /// Try merge two case files.
        /// </summary>
        /// <param name="case1Path"> Case1Path.</param>
        /// <param name="case2Path"> Case2Path.</param>
        /// <param name="resolveOption">Merge policy.</param>
        /// <param name="outputCasePath">Output case path</param>
        /// <returns>Success or false.</returns>
        public static bool TryMergeFiles(string case1Path, string case2Path, MergeConflictResolutionPolicy resolveOption, string outputCasePath)
        {
            EnsureCanUseSdkType(typeof (CaseMerge));

            // A dispatcher is fetched only for the wizard policy; every other policy passes null
            // to all three accessors.
            var dispatcher = resolveOption == MergeConflictResolutionPolicy.StartWizard ? WindowLauncher.GetThreadDispatcher() : null;

            using (var case1 = new CaseAccessor(new FileInfo(case1Path), null, true, dispatcher))
            using (var case2 = new CaseAccessor(new FileInfo(case2Path), null, true, dispatcher))
            {
                // Runs in both directions so that records with the same DPRId end up with the same
                // id. Order matters: if both copies lack an id, this call gives case1's record a
                // random id, and the next call copies that id into case2.
                GenerateRecordIds(case1.DalCase, case2.DalCase);
                GenerateRecordIds(case2.DalCase, case1.DalCase);

                var newCase = new CaseFile();

                // The output accessor wraps a fresh, empty case object, which receives the merge
                // result and is saved to outputCasePath.
                using (var outputCase = new CaseAccessor(new FileInfo(outputCasePath), new SYSALIOFile(newCase, false), false, dispatcher))
                {
                    var mergeContext = CaseMergeManager.MergeCases(case1.DalCase,
                                                                   case2.DalCase,
                                                                   true);
                    // When CanMerge returns true the policy is never consulted, so every policy,
                    // even DoNotMergeIfConflicts, merges and saves.
                    if (!mergeContext.CanMerge())
                    {
                        switch (resolveOption)
                        {
                            case MergeConflictResolutionPolicy.FirstCaseWins:
                            case MergeConflictResolutionPolicy.SecondCaseWins:
                                // Only unresolved fields are overwritten; fields that already have
                                // a resolution keep it. After the break, execution continues to
                                // the merge below.
                                foreach (var unresolvedField in mergeContext.GetFields().Where(f => !f.IsResolved))
                                {
                                    unresolvedField.Resolution = resolveOption == MergeConflictResolutionPolicy.FirstCaseWins
                                                                     ? Resolution.TakeFromFirstCase
                                                                     : Resolution.TakeFromSecondCase;
                                }

                                break;
                            case MergeConflictResolutionPolicy.DoNotMergeIfConflicts:

                                // Returns before Merge and Save, so nothing is written to the
                                // output path.
                                return false;
                            case MergeConflictResolutionPolicy.StartWizard:
                                // The wizard takes over merging and saving, and the Merge and Save
                                // calls below are skipped.
                                return ShowWizard(mergeContext, outputCase);
                        }
                    }

                    mergeContext.Merge(outputCase.DalCase);

                    outputCase.Save();
                    return true;
                }
            }
        }

        /// <summary>
        /// Blocks the caller until the view model reports that the merge is no longer in progress.
        /// Returns true only if the output session raised CaseSaved during that time, so closing
        /// the wizard without saving yields false.
        /// </summary>
        private static bool ShowWizard(CaseMergeContext mergeContext, CaseAccessor outputCaseAccessor)
        {
            var wizardContext = new MergeWizardContext();

            var uiSettings = Common.Presentation.UISettings.UIPropertyBag.CreateRootBag("SdkCaseMerge");

            // Subscribed before the wizard exists, so that any save made from it is recorded.
            outputCaseAccessor.RepositorySession.CaseSaved += (s, e) =>
            {
                wizardContext.CaseFileSaved = true;
            };

            PopupRootContextViewModel rootContext = null;

            CaseMergeViewModel caseMergeVM = null;

            EventHandler<PropertyChangedEventArgs<bool>> hasBlockingPopupChangedHandler = null;

            // Runs on the STA thread and assigns rootContext and caseMergeVM, which the calling
            // thread reads after RunInStaThread returns.
            Action<WindowLauncher.WindowWatcher> action = watcher =>
            {
                rootContext = new PopupRootContextViewModel();

                caseMergeVM = new CaseMergeViewModel(rootContext,
                                                     outputCaseAccessor.RepositorySession,
                                                     () => outputCaseAccessor.DalCase,
                                                     mergeContext,
                                                     LocalizableStrings.FirstCase,
                                                     LocalizableStrings.SecondCase,
                                                     uiSettings);


                // Kept in a variable so the same delegate can be unsubscribed once the loop ends.
                hasBlockingPopupChangedHandler = (s, e) => RootContext_OnHasBlockingPopupChanged(e.NewValue, rootContext, wizardContext);

                rootContext.HasBlockingPopupChanged += hasBlockingPopupChangedHandler;

                var dlg = new CaseMergeDialog { DataContext = caseMergeVM };

                watcher.SetWindow(dlg);

                dlg.Show();
            };

            WindowLauncher.RunInStaThread(action);

            // Full fence so the calling thread sees the rootContext and caseMergeVM values written
            // on the STA thread before the loop reads them.
            Thread.MemoryBarrier();

            Window shownWaitWindow = null;

            // Pumps Windows Forms messages on the STA thread, one DoEvents per pass. It stops when
            // the merge ends.
            while (caseMergeVM.IsMergeInProgress)
            {
                // A blocking popup has prepared a new wait window, so it is shown and handed to
                // the watcher.
                var waitWindow = wizardContext.WaitWindow;
                if (waitWindow != null && waitWindow != shownWaitWindow)
                {
                    // Remembering the last shown window keeps later passes from showing it again.
                    shownWaitWindow = waitWindow;
                    WindowLauncher.RunInStaThread(watcher =>
                    {
                        watcher.SetWindow(waitWindow);
                        waitWindow.Show();
                    });
                }

                WindowLauncher.RunInStaThread(watcher => System.Windows.Forms.Application.DoEvents());
            }

            rootContext.HasBlockingPopupChanged -= hasBlockingPopupChangedHandler;

            return wizardContext.CaseFileSaved;
        }

        /// <summary>
        /// Called when a blocking popup appears or goes away. On true it only builds a borderless,
        /// fixed-size, centered window around the popup container, and the polling loop shows it.
        /// On false it closes the stored window, so a true call must have come first.
        /// </summary>
        private static void RootContext_OnHasBlockingPopupChanged(bool newValue, PopupRootContextViewModel rootContextViewModel, MergeWizardContext wizardContext)
        {
            if (newValue)
            {
                var view = new BlockingPopupContainerView
                {
                    DataContext = rootContextViewModel
                };

                wizardContext.WaitWindow = new Window
                {
                    Content = view,
                    SizeToContent = SizeToContent.WidthAndHeight,
                    WindowStyle = WindowStyle.None,
                    ResizeMode = ResizeMode.NoResize,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen
                };
            }
            else
            {
                wizardContext.WaitWindow.Close();
            }
        }

        /// <summary>
        /// Fills in only records whose RecordId is empty. The counterpart is the first record in
        /// the other case with the same DPRId; its id is reused if it is non-empty, otherwise a
        /// strong random id is generated. Example: case1 record X is empty and case2 record X holds
        /// P, so case1's X gets P.
        /// </summary>
        private static void GenerateRecordIds(ICaseEntity caseToUpdate,
                                              ICaseEntity anotherCase)
        {
            foreach (var dpr in caseToUpdate.DevicePatientRecords.Where(dpr => dpr.RecordId == PermanentId.Empty))
            {
                // Local copy used by the lambda on the next line.
                var thisDpr = dpr;

                var anotherDpr = anotherCase.DevicePatientRecords.Where(otherDpr => otherDpr.DPRId == thisDpr.DPRId).FirstOrDefault();

                if (anotherDpr != null && anotherDpr.RecordId != PermanentId.Empty)
                {
                    dpr.RecordId = anotherDpr.RecordId;
                }
                else
                {
                    dpr.RecordId = PermanentId.GenerateStrongRandomId();
                }
            }
        }

        /// <summary>
        /// Explicit COM interface member that forwards to the static method.
        /// </summary>
        bool ICaseMerge.TryMergeFiles(string case1Path, string case2Path, MergeConflictResolutionPolicy resolveOption, string outputCasePath)
        {
            return TryMergeFiles(case1Path, case2Path, resolveOption, outputCasePath);
        }
    }
}
