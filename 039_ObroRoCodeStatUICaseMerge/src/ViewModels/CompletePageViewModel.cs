using ObroRo.CodeStat.UI.CaseMerge.Model;
using ObroRo.CodeStat.UI.CaseMerge.Resources;
using ObroRo.Common.Presentation.UISettings;


namespace ObroRo.CodeStat.UI.CaseMerge.ViewModels
{
    /// <summary>
    /// Final wizard page, where the user chooses whether the merge creates a new case or replaces
    /// the originals. MergeTarget is kept in the session rather than in this object. It is bound to
    /// the UI settings with CreateNewCase as its default. The page counts as valid only when the
    /// session can merge.
    /// </summary>
    internal class CompletePageViewModel : WizardPageViewModel
    {
        public CompletePageViewModel(CaseMergeSession session, UIPropertyBag uiSettings, bool hideSaveOptions = false)
            : base(LocalizableStrings.PageDisplayNameComplete, session, uiSettings)
        {
            // The base constructor has already rejected a null uiSettings, so this call cannot
            // fail on null.
            uiSettings.Bind(this, true);
            SaveOptionsVisible = !hideSaveOptions;
        }
        
        public bool SaveOptionsVisible { get; private set; }

        internal override bool IsValid()
        {
            return Session.CanMerge();
        }

        [BoundWithUIPropertyBag(DefaultValue = "CreateNewCase")]
        public MergeTarget MergeTarget
        {
            get { return Session.MergeTarget; }
            set
            {
                // Equal values return early, so no change notice is raised for them.
                if (Session.MergeTarget == value) return;

                Session.MergeTarget = value;
                NotifyPropertyChanged("MergeTarget");
            }
        }
    }
}
