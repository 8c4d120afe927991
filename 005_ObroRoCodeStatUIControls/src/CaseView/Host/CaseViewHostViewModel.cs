/*
 * Hosts a single case in its own window. The constructor wraps the case in RefCounted, derives a
 * "CaseViewWorkspace" sub-bag from the settings, and builds a workspace view model that opens in
 * Waveforms mode, choosing an auto-titled or fixed-titled variant from the title argument. The
 * host listens to the workspace: a close event asks for the window to close, and a title change
 * raises a notification for DisplayName, which combines the workspace's case title with the
 * application name from the service locator. Disposing the host also disposes the workspace.
 */
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.CodeStat.UI.Controls.MainWindow.ViewModels;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ReferenceCounting;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Common.Presentation.UISettings;
using System;

namespace ObroRo.CodeStat.UI.Controls.CaseView.Host
{
    public class CaseViewHostViewModel : RootAsyncViewModel
    {
        private readonly UIPropertyBag _uiSettings;
        private readonly CaseViewWorkspaceViewModel _caseViewWorkspaceViewModel;

        public CaseViewHostViewModel(ICaseEntity caseEntity, string title, UIPropertyBag uiSettings) : base(null)
        {
            // Both the case and the settings bag are required; only the title may be null or
            // empty.
            if (caseEntity == null)
            {
                throw new ArgumentNullException("caseEntity");
            }

            if (uiSettings == null)
            {
                throw new ArgumentNullException("uiSettings");
            }

            // Create new case view view models
            RefCounted<ICaseEntity> cr = new RefCounted<ICaseEntity>(caseEntity);
            UIPropertyBag caseViewWorkspaceUISettings = uiSettings.CreateSubBag("CaseViewWorkspace");

            // With a title of null or "" the auto-titled variant is built; with "Case 12" the
            // fixed-titled variant gets that text. The cast gives both branches of the conditional
            // a common type.
            _caseViewWorkspaceViewModel = (string.IsNullOrEmpty(title)
                ? (CaseViewWorkspaceViewModel)new AutoTitleCaseViewWorkspaceViewModel(this, cr, CaseViewMode.Waveforms, caseViewWorkspaceUISettings)
                : new FixedTitleCaseViewWorkspaceViewModel(this, cr, CaseViewMode.Waveforms, title, caseViewWorkspaceUISettings));
            _caseViewWorkspaceViewModel.CaseViewClosed += CaseViewWorkspaceViewModel_OnCaseViewClosed;
            _caseViewWorkspaceViewModel.CaseTitleChanged += CaseViewWorkspaceViewModel_OnCaseTitleChanged;
            _uiSettings = uiSettings;
        }

        protected override void Dispose(bool disposing)
        {
            // Base cleanup runs first, and then the owned workspace is disposed.
            base.Dispose(disposing);
            if (_caseViewWorkspaceViewModel != null) { _caseViewWorkspaceViewModel.Dispose(); }
        }

        private void CaseViewWorkspaceViewModel_OnCaseViewClosed(object sender, EventArgs e)
        {
            RequestWindowClose();
        }

        private void CaseViewWorkspaceViewModel_OnCaseTitleChanged(object sender, EventArgs e)
        {
            // DisplayName is computed on every read, so only a notification is needed for bindings
            // to fetch the new title; the property name is taken from the lambda rather than from
            // a literal string.
            NotifyPropertyChanged(ReflectionHelper.GetPropertyName<CaseViewHostViewModel, string>(this, x => x.DisplayName));
        }

        // Case workspace view model

        public CaseViewWorkspaceViewModel CaseViewWorkspaceViewModel
        {
            get { return _caseViewWorkspaceViewModel; }
        }

        // Display name

        public override string DisplayName
        {
            get
            {
                // Placeholder 0 of the format string receives the case title and placeholder 1 the
                // application name, both read at the time of the call.
                return string.Format(LocalizableCaseViewStrings.CaseViewHostWindowTitleFormatString,
                    CaseViewWorkspaceViewModel.CaseTitle,
                    ApplicationWideServices.Lookup<IApplicationNameService>().ApplicationName);
            }
        }

        // UI settings

        public UIPropertyBag UISettings
        {
            get { return _uiSettings; }
        }
    }
}
