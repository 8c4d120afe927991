/*
 * Holds a list of case view models and tracks two independent subsets of it: an explicit Selected
 * collection and the cases flagged for detailed view. It subscribes to each item's detailed-view
 * flag change as items are added and unsubscribes as they leave, and it drops removed items from
 * Selected. The detailed-view list is cached and rebuilt lazily after any collection or flag
 * change. When AllowMultiDetailed is off, turning on one case's flag clears the flag on all
 * others.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

using ObroRo.CSS.ToolBox.Collections;

namespace ObroRo.CodeStat.UI.Controls.CaseList.ViewModels
{
    public sealed class CaseViewModelCollection : ObservableCollectionEx<CaseViewModel>
    {
        /// <summary>
        /// Kept as a subset of this collection: removed items are also taken out of it in
        /// OnCollectionChanged.
        /// </summary>
        private readonly ObservableCollectionEx<CaseViewModel> _selected = new ObservableCollectionEx<CaseViewModel>();
        /// <summary>
        /// Cleared on every collection change and every item flag change. DetailedViewCases
        /// rebuilds its list only when this is false.
        /// </summary>
        private bool _detailedViewCasesListIsActual;
        private List<CaseViewModel> _detailedViewCases;
        private bool _allowMultiDetailed = true;

        public CaseViewModelCollection()
        {
            CollectionChanged += OnCollectionChanged;
            CollectionReset += OnCollectionReset;
        }

        public CaseViewModelCollection(IEnumerable<CaseViewModel> collection)
            : base(collection)
        {
            // The base constructor fills the list before the handlers below are attached, so the
            // initial items have to be subscribed by hand here.
            foreach (var caseVM in this) caseVM.IsDetailedViewSelectedChanged += CaseViewModelIsDetailedViewSelectedChanged;

            CollectionChanged += OnCollectionChanged;
            CollectionReset += OnCollectionReset;
        }

        /// <summary>
        /// Subscribes new items and unsubscribes old ones, so removed view models stop reaching
        /// this collection's handler.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _detailedViewCasesListIsActual = false;
            if (e.NewItems != null)
            {
                foreach (CaseViewModel caseViewModel in e.NewItems)
                    caseViewModel.IsDetailedViewSelectedChanged += CaseViewModelIsDetailedViewSelectedChanged;
            }
            if (e.OldItems != null)
            {
                foreach (CaseViewModel caseViewModel in e.OldItems)
                {
                    caseViewModel.IsDetailedViewSelectedChanged -= CaseViewModelIsDetailedViewSelectedChanged;
                    _selected.Remove(caseViewModel);
                }
            }
        }

        private void OnCollectionReset(object sender, CollectionResetEventArgs e)
        {
            // A reset is passed on as a Replace with the same new and old item lists, so one
            // handler does both the subscribing and the cleanup.
            OnCollectionChanged(sender, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, e.NewItems, e.OldItems));
        }

        private void CaseViewModelIsDetailedViewSelectedChanged(object sender, EventArgs e)
        {
            _detailedViewCasesListIsActual = false;
            // In single mode, only a case that just became selected clears the others. Deselecting
            // a case only invalidates the cache.
            if (!_allowMultiDetailed && ((CaseViewModel)sender).IsDetailedViewSelected) {
                // The other flagged cases are copied to a list before any flag is changed, and the
                // sender is excluded so it keeps its own selection.
                var cases = this.Where(vm => vm.IsDetailedViewSelected && !ReferenceEquals(vm, sender)).ToList();
                foreach (var caseViewModel in cases) {
                    caseViewModel.IsDetailedViewSelected = false;
                }
            }
            
        }

        public ObservableCollectionEx<CaseViewModel> Selected
        {
            get { return _selected; }
        }

        /// <summary>
        /// Read-only view of the cases whose IsDetailedViewSelected flag is set, in collection
        /// order. It is rebuilt from a full scan only after an invalidation.
        /// </summary>
        public ReadOnlyCollection<CaseViewModel> DetailedViewCases
        {
            get
            {
                if (!_detailedViewCasesListIsActual)
                {
                    _detailedViewCases = this.Where(caseVM => caseVM.IsDetailedViewSelected).ToList();
                    _detailedViewCasesListIsActual = true;
                }
                return _detailedViewCases.AsReadOnly();
            }
        }
        public void SelectCasesById(IEnumerable<int> caseIds)
        {
            // Inner join on the persistent id, in collection order. Ids that match no case are
            // ignored, and an id passed twice adds that case twice. The query is deferred and runs
            // inside AddRange after Clear.
            var cases = this.Join(caseIds, vm => vm.CaseSummaryEntity.CasePersistentId, id => id, (vm, id) => vm);

            _selected.Clear();
            _selected.AddRange(cases);
        }

        public bool AllowMultiDetailed
        {
            get
            {
                return _allowMultiDetailed;
            }
            set
            {
                if (_allowMultiDetailed != value)
                {
                    _allowMultiDetailed = value;

                    // Skip(1) keeps the first flagged case in collection order. For example, if
                    // cases 2 and 5 are flagged, case 5 is cleared.
                    if (!_allowMultiDetailed) { // If switching to single detailed view mode make sure no more than one case is selected for detailed view
                        var cases = from vm in this
                                    where vm.IsDetailedViewSelected
                                    select vm;

                        foreach (var caseViewModel in cases.Skip(1))
                        {
                            caseViewModel.IsDetailedViewSelected = false;
                        }
                    }
                    OnPropertyChanged(new PropertyChangedEventArgs("AllowMultiDetailed"));
                }
            }
        }
    }
}
