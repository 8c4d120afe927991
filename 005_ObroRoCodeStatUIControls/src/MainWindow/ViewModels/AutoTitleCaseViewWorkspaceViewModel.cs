using System;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Events;
using ObroRo.CSS.ToolBox.ReferenceCounting;

namespace ObroRo.CodeStat.UI.Controls.MainWindow.ViewModels
{
    /// <summary>Represents a view model for a case detail workspace whose title will automatically update
    /// given the latest changes to the patient name associated with the case.</summary>
    public class AutoTitleCaseViewWorkspaceViewModel : CaseViewWorkspaceViewModel
    {
        /// <summary>Constructs a new <see cref="AutoTitleCaseViewWorkspaceViewModel"/>.</summary>
        /// <param name="rootContext">The root application context containing application-level state.</param>
        /// <param name="caseEntityRef">A reference holding the case entity that this workspace displays
        /// details about.</param>
        /// <param name="caseViewMode">The initial case view mode to display.</param>
        /// <param name="uiSettings">The UI settings to use for the workspace.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="rootContext"/> is null (<c>Nothing</c>
        /// in Visual Basic), if <paramref name="caseEntityRef"/> is null, or if <paramref name="uiSettings"/>
        /// is null.</exception>
        public AutoTitleCaseViewWorkspaceViewModel(IRootContext rootContext,
            RefCounted<ICaseEntity> caseEntityRef, CaseViewMode caseViewMode, UIPropertyBag uiSettings)
            : base(rootContext, caseEntityRef, caseViewMode, uiSettings)
        {
            // Listens to the patient entity of the case held at construction time; each change to
            // it refreshes the title.
            CaseAccessor.CaseEntity.Patient.Changed += CasePatientEntityChanged;
        }

        private void CasePatientEntityChanged(Object sender, ChangedEventArgs e)
        {
            // Both the title-change event and the CaseTitle property notification are raised, so
            // listeners of either mechanism pick up the new title.
            InvokeCaseTitleChanged();
            NotifyPropertyChanged("CaseTitle");
        }

        /// <summary>Gets the title that should be provided by other view models referencing this
        /// view model. This value will change when the case patient information is updated.</summary>
        public override String CaseTitle
        {
            get
            {
                // Falls back to the user-entered patient id when no patient name is available. For
                // example, a null or empty name with id "P-17" yields "P-17".
                String res = StatusBarViewModel.CasePatientName;
                return (String.IsNullOrEmpty(res) ? CaseAccessor.CaseEntity.Patient.UserEnteredPatientId : res);
            }
        }
    }
}
