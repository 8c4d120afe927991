using ObroRo.CodeStat.Presentation.Core;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CSS.ToolBox.ReferenceCounting;

namespace ObroRo.CodeStat.UI.Controls.MainWindow.ViewModels
{
    /// <summary>Represents a view model for a case detail workspace whose title is pre-determined at
    /// construction time.</summary>
    public class FixedTitleCaseViewWorkspaceViewModel : CaseViewWorkspaceViewModel
    {
        /// <summary>
        /// Captured once and never updated, so the title stays the same even if the case's patient
        /// details change later.
        /// </summary>
        private readonly string _caseTitle;

        /// <summary>Constructs a new <see cref="FixedTitleCaseViewWorkspaceViewModel"/> with the specified
        /// case title.</summary>
        /// <param name="rootContext">The root application context containing application-level state.</param>
        /// <param name="caseEntityRef">A reference holding the case entity that this workspace displays
        /// details about.</param>
        /// <param name="caseViewMode">The initial case view mode to display.</param>
        /// <param name="caseTitle">The corresponding case title to display.</param>
        /// <param name="uiSettings">The UI settings to use for the workspace.</param>
        public FixedTitleCaseViewWorkspaceViewModel(IRootContext rootContext,
            RefCounted<ICaseEntity> caseEntityRef, CaseViewMode caseViewMode, string caseTitle,
            UIPropertyBag uiSettings)
            : base(rootContext, caseEntityRef, caseViewMode, uiSettings)
        {
            // Stored as given. Whatever is passed, including null or empty, is exactly what
            // CaseTitle returns.
            _caseTitle = caseTitle;
        }

        /// <summary>Gets the title that should be provided by other view models referencing this
        /// view model. This value corresponds to the value specified to the constructor at
        /// creation time.</summary>
        public override string CaseTitle
        {
            // Returns the stored value, so no title-change notification is ever needed for this
            // workspace.
            get { return _caseTitle; }
        }
    }
}
