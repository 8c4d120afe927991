/*
 * Bindable filter choice holding a display label, a filter id and a changeable EcgFilterState.
 * Setting State always raises a change notification, even when the value is the same, and ToString
 * returns the label so lists display it directly.
 */
using ObroRo.Common.Presentation.MVVMCore;

namespace ObroRo.CodeStat.UI.Controls.CaseView
{
    public class EcgFilterOption : ViewModelBase
    {
        private EcgFilterState _state;

        public EcgFilterOption(string label, string filterId, EcgFilterState state)
        {
            Label = label;
            FilterId = filterId;
            _state = state;
        }

        public string Label { get; private set; }

        public string FilterId { get; private set; }

        public EcgFilterState State
        {
            get { return _state; }
            set
            {
                _state = value;
                NotifyPropertyChanged("State");
            }
        }

        public override string ToString()
        {
            return Label;
        }
    }
}
