/*
 * Holds the choices for resolving every discrepancy in one step: which case to take values from
 * and whether the step covers all listed fields or only unresolved ones. Two options drive the
 * scope. Selecting an option copies its value into ResolveScope. The first case summary starts
 * selected and the scope starts at UnresolvedOnly. The Apply and Cancel commands only raise
 * matching events, so the owning page decides what applying or cancelling does.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ObroRo.CodeStat.UI.CaseMerge.Model;
using ObroRo.CodeStat.UI.CaseMerge.Resources;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.MVVMCore;
using Res = ObroRo.CodeStat.UI.CaseMerge.Resources.LocalizableStrings;


namespace ObroRo.CodeStat.UI.CaseMerge.ViewModels
{
    internal class ResolveAllViewModel : ViewModelBase
    {
        private readonly ReadOnlyCollection<OptionViewModel<ResolveAllScope>> _resolveScopeOptions;


        public event EventHandler Apply;

        public event EventHandler Cancel;


        public ResolveAllViewModel(CaseMergeSession session, string firstCaseTitle, string secondCaseTitle)
        {
            if (session == null) throw new ArgumentNullException("session");

            FirstCaseTitle = firstCaseTitle ?? string.Empty;
            SecondCaseTitle = secondCaseTitle ?? string.Empty;
            // This is set before the options are built, so the loop below can mark the matching
            // option as selected.
            ResolveScope = ResolveAllScope.UnresolvedOnly;

            FirstCaseSummary = new CaseSummaryViewModel(session.FirstCase) {IsSelected = true};
            SecondCaseSummary = new CaseSummaryViewModel(session.SecondCase);
            var scopes = new[]
                {
                    new OptionViewModel<ResolveAllScope>(Res.UnresolvedDiscrepancies, ResolveAllScope.UnresolvedOnly),
                    new OptionViewModel<ResolveAllScope>(Res.AllDiscrepancies, ResolveAllScope.All)
                };
            foreach (var scope in scopes)
            {
                // IsSelected is set before the handler is attached, so the first selection does
                // not run the handler.
                scope.IsSelected = (scope.Value == ResolveScope);
                // Only an option that becomes selected updates ResolveScope. Deselection is
                // ignored. Any other property change on an option that is already selected writes
                // the same value again.
                scope.PropertyChanged += (s, e) =>
                {
                    var option = (OptionViewModel<ResolveAllScope>) s;
                    if (option.IsSelected)
                    {
                        ResolveScope = option.Value;
                    }
                };
            }
            _resolveScopeOptions = new ReadOnlyCollection<OptionViewModel<ResolveAllScope>>(scopes);
            ApplyCommand = new DelegateCommand(NotifyApply);
            CancelCommand = new DelegateCommand(NotifyCancel);
        }

        public ReadOnlyCollection<OptionViewModel<ResolveAllScope>> ResolveScopeOptions
        {
            get { return _resolveScopeOptions; }
        }

        public CaseSummaryViewModel FirstCaseSummary { get; private set; }

        public CaseSummaryViewModel SecondCaseSummary { get; private set; }

        /// <summary>
        /// ResolveScope raises no change notice; it is read when Apply runs.
        /// </summary>
        public ResolveAllScope ResolveScope { get; private set; }


        public ICommand ApplyCommand { get; private set; }

        private void NotifyApply()
        {
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call cannot cause a null call.
            var handler = Apply;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        public ICommand CancelCommand { get; private set; }

        private void NotifyCancel()
        {
            var handler = Cancel;
            if (handler != null) handler(this, EventArgs.Empty);
        }


        public string FirstCaseTitle { get; private set; }

        public string SecondCaseTitle { get; private set; }
    }
}
