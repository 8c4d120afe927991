/*
 * Shows one boolean property of a CprViewSettingsViewModel as a checkable row, reading and writing
 * it by reflection through the property whose name is passed in. A row's children are enabled only
 * while the row is both enabled and checked. This is worked out again whenever the row's enabled
 * state changes or the holder reports a change to the named property.
 */
namespace ObroRo.CSS.UI.Administration.ViewModels {
    using System;
    using System.Collections.ObjectModel;
    using Common.Presentation.MVVMCore;
    using Resources;

    public class CprViewSectionSettingViewModel : ViewModelBase {
        protected readonly CprViewSettingsViewModel Holder;

        public ObservableCollection<CprViewSectionSettingViewModel> Childs { get; private set; }
        public string Name { get; private set; }
        public string DisplayText { get; private set; }

        private readonly System.Reflection.PropertyInfo _valueProperty;
        private bool _isEnabled;

        public bool IsEnabled {
            get { return _isEnabled; }
            set {
                _isEnabled = value;
                foreach (var child in Childs) {
                    child.IsEnabled = IsChecked && IsEnabled;
                }

                NotifyPropertyChanged("IsEnabled");
            }
        }

        public bool IsChecked {
            get { return (bool)_valueProperty.GetValue(Holder, null); }
            // Raises no notification itself; IsChecked is announced again only when the holder
            // reports a change under Name, which reaches OnHolderPropertyChanged.
            set { _valueProperty.SetValue(Holder, value, null); }
        }

        public CprViewSectionSettingViewModel(CprViewSettingsViewModel holder, string name, string displayText) {
            Childs = new ObservableCollection<CprViewSectionSettingViewModel>();
            Holder = holder;
            Name = name;
            DisplayText = displayText;
            // Finds only a public property with exactly this name and type bool; a wrong name
            // throws ArgumentException here, before the holder's event handler is attached.
            _valueProperty = Holder.GetType().GetProperty(Name, typeof(bool));
            if (_valueProperty == null) {
                throw new ArgumentException("name");
            }
            holder.PropertyChanged += OnHolderPropertyChanged;
        }

        protected virtual void OnHolderPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            if (e.PropertyName != Name) {
                return;
            }

            NotifyPropertyChanged("IsChecked");

            foreach (var child in Childs) {
                child.IsEnabled = IsChecked && IsEnabled;
            }
        }

        public override string this[string propName] {
            get {
                if (propName == "IsChecked") {
                    // Validation of the checkbox is handed to the holder's indexer under the
                    // wrapped property's name.
                    return Holder[Name];
                }

                return string.Empty;
            }
        }
    }
}
