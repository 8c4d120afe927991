/*
 * A selectable option pairing a display name with a value, an optional sort key and an automation
 * id; IsSelected raises change notification, and CompareTo orders options by sort key when they
 * have one and by display name otherwise.
 */
using System;
using ObroRo.Common.Presentation.MVVMCore;

namespace ObroRo.Common.Presentation.Core
{
    public class OptionViewModel<TValue> : ViewModelBase, IComparable<OptionViewModel<TValue>>
    {
        /// <summary>
        /// Int32.MinValue marks "no sort key", so that value cannot serve as a real key.
        /// </summary>
        private const int UnsetSortValue = Int32.MinValue;

        public OptionViewModel(String displayName, TValue value)
            : this(displayName, value, UnsetSortValue)
        {
        }

        public OptionViewModel(String displayName, TValue value, Int32 sortValue)
            : base(displayName)
        {
            Value = value;
            _sortValue = sortValue;
        }

        public OptionViewModel(String displayName, TValue value, String automationId)
            : this(displayName, value)
        {
            AutomationId = automationId;
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (value == _isSelected)
                {
                    return;
                }
                _isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }

        public Int32 SortValue
        {
            get { return _sortValue; }
        }

        public TValue Value { get; private set; }

        public String AutomationId { get; private set; }

        /// <summary>
        /// Options with a sort key come before those without, e.g. sort 3 against an unset one
        /// gives -1; two keyed options compare by key, two unkeyed ones by DisplayName, and null
        /// sorts after every option.
        /// </summary>
        public Int32 CompareTo(OptionViewModel<TValue> other)
        {
            if (ReferenceEquals(other, null))
            {
                return -1;
            }

            if (SortValue == UnsetSortValue && other.SortValue == UnsetSortValue)
            {
                return DisplayName.CompareTo(other.DisplayName);
            }

            if (SortValue != UnsetSortValue && other.SortValue != UnsetSortValue)
            {
                return SortValue.CompareTo(other.SortValue);
            }

            if (SortValue != UnsetSortValue && other.SortValue == UnsetSortValue)
            {
                return -1;
            }

            return 1;
        }

        private bool _isSelected;
        private readonly Int32 _sortValue;
    }
}
