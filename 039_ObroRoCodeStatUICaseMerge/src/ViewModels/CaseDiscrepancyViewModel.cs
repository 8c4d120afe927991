/*
 * Exposes one merge field to the UI: its name, category, both cases' values as text, and whether
 * it is resolved. Every property reads through to the wrapped field, so the field stays the only
 * store. The Resolution setter writes to the field and raises a change notice only when the value
 * is different.
 */
using System;
using ObroRo.CodeStat.CaseMerge.Actions;
using ObroRo.CodeStat.CaseMerge.Actions.Abstract;
using ObroRo.Common.Presentation.MVVMCore;


namespace ObroRo.CodeStat.UI.CaseMerge.ViewModels
{
    internal class CaseDiscrepancyViewModel : ViewModelBase
    {
        private readonly ICaseField _discrepancy;

        public CaseDiscrepancyViewModel(ICaseField discrepancy)
        {
            if (discrepancy == null) throw new ArgumentNullException("discrepancy");

            _discrepancy = discrepancy;
        }

        public Resolution Resolution
        {
            get { return _discrepancy.Resolution; }
            set
            {
                // An unchanged value returns early, so setting the same resolution again raises no
                // notification.
                if (value == _discrepancy.Resolution) return;

                _discrepancy.Resolution = value;
                NotifyPropertyChanged("Resolution");
            }
        }

        public bool IsResolved
        {
            get { return _discrepancy.IsResolved; }
        }

        public string FieldName
        {
            get { return _discrepancy.FieldName; }
        }

        public string FieldCategory
        {
            get { return _discrepancy.FieldCategory; }
        }

        public string FirstValue
        {
            get { return _discrepancy.FirstValueString; }
        }

        public string SecondValue
        {
            get { return _discrepancy.SecondValueString; }
        }
    }
}
