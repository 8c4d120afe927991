using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ObroRo.CodeStat.UI.CaseMerge.Model;
using ObroRo.CodeStat.UI.CaseMerge.Resources;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.UISettings;


namespace ObroRo.CodeStat.UI.CaseMerge.ViewModels
{
    /// <summary>
    /// Wizard page that lists the fields the user must resolve and offers a bulk resolve panel. The
    /// list is built once, on first access, from the session's fields that were unresolved at that
    /// time, so fields the user resolves later stay listed. The panel's Apply event runs ResolveAll
    /// and then hides the panel; Cancel only hides it. The page counts as valid only when the
    /// session can merge.
    /// </summary>
    internal class ResolveDiscrepanciesPageViewModel : WizardPageViewModel
    {
        private bool _displayResolveAllOptions;
        private readonly ResolveAllViewModel _resolveAllViewModel;
        private ReadOnlyCollection<CaseDiscrepancyViewModel> _discrepancies;

        internal ResolveDiscrepanciesPageViewModel(CaseMergeSession session, string firstCaseTitle, string secondCaseTitle, UIPropertyBag uiSettings)
            : base(LocalizableStrings.PageDisplayNameResolveDiscrepancies, session, uiSettings)
        {
            FirstCaseTitle = firstCaseTitle ?? string.Empty;
            SecondCaseTitle = secondCaseTitle ?? string.Empty;
            _displayResolveAllOptions = false;

            // The raw titles are passed on; ResolveAllViewModel turns null titles into empty
            // strings itself.
            _resolveAllViewModel = new ResolveAllViewModel(session, firstCaseTitle, secondCaseTitle);
            _resolveAllViewModel.Cancel += (s, e) => IsResolveAllOptionsVisible = false;
            _resolveAllViewModel.Apply += (s, e) => ResolveAll();
            DisplayResolveAllOptionsCommand = new DelegateCommand(() => IsResolveAllOptionsVisible = true);
        }

        internal override bool IsValid()
        {
            return Session.CanMerge();
        }

        public ICommand DisplayResolveAllOptionsCommand { get; private set; }

        /// <summary>
        /// All overwrites every listed field, including choices the user already made.
        /// UnresolvedOnly leaves those alone. For example, with three listed fields, one set to
        /// TakeFromSecondCase, UnresolvedOnly with the first case selected sets the other two to
        /// TakeFromFirstCase.
        /// </summary>
        private void ResolveAll()
        {
            foreach (var discrepancy in Discrepancies)
            {
                // An unknown scope value matches neither test, so no field changes. The panel is
                // still hidden afterwards.
                if ((ResolveAllSettings.ResolveScope == ResolveAllScope.All) ||
                    ((ResolveAllSettings.ResolveScope == ResolveAllScope.UnresolvedOnly) && !discrepancy.IsResolved))
                {
                    // Any state other than the first summary being selected, including neither
                    // being selected, means values come from the second case.
                    discrepancy.Resolution = ResolveAllSettings.FirstCaseSummary.IsSelected
                                                 ? CodeStat.CaseMerge.Actions.Resolution.TakeFromFirstCase
                                                 : CodeStat.CaseMerge.Actions.Resolution.TakeFromSecondCase;
                }
            }

            IsResolveAllOptionsVisible = false;
        }


        public bool IsResolveAllOptionsVisible
        {
            get { return _displayResolveAllOptions; }
            set { ChangeValueProperty("IsResolveAllOptionsVisible", ref _displayResolveAllOptions, value); }
        }

        public ResolveAllViewModel ResolveAllSettings
        {
            get { return _resolveAllViewModel; }
        }

        public ReadOnlyCollection<CaseDiscrepancyViewModel> Discrepancies
        {
            get
            {
                if (_discrepancies == null)
                {
                    // Fields already resolved when the list is first read are never shown, since
                    // the result is cached.
                    var source = Session.GetFields()
                                        .Where(f => !f.IsResolved)
                                        .Select(discrepancy => new CaseDiscrepancyViewModel(discrepancy));

                    _discrepancies = new ReadOnlyCollection<CaseDiscrepancyViewModel>(source.ToList());
                }

                return _discrepancies;
            }
        }

        public string FirstCaseTitle { get; private set; }

        public string SecondCaseTitle { get; private set; }
    }
}
