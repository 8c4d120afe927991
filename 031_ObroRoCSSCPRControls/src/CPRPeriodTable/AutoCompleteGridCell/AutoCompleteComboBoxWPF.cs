/*
 * A WPF control that pairs a two-way bound Text value with an ISuggestionList and exposes the list
 * as Items, a copied ObservableCollection for binding. Items is rebuilt when the AutoCompleteList
 * property is replaced, after an entry is added and after the editor dialog closes, so it shows
 * the list as of the last rebuild. Two commands act on a writable list. AddToListCommand appends
 * the trimmed Text and saves the list. EditListCommand opens a modal SuggestionListEditForm while
 * IsAutoCompleteListEditorOpen is true, which raises both PropertyChanged and a dedicated event.
 * Errors from the editor are logged and shown as an error status instead of being rethrown.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ObroRo.CSS.CPRControls.AutoSuggestion;
using ObroRo.CSS.CPRControls.Resources;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.Events;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using DelegateCommand = ObroRo.Common.Presentation.MVVMCore.DelegateCommand;

namespace ObroRo.CSS.CPRControls.CPRPeriodTable.AutoCompleteGridCell
{
    public class AutoCompleteComboBoxWPF : System.Windows.Controls.Control, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Registers both dependency properties once per type. The DefaultStyleKey override makes
        /// WPF look up a style keyed by this control's own type.
        /// </summary>
        static AutoCompleteComboBoxWPF()
        {
            // BindsTwoWayByDefault lets a plain binding to Text write typed input back to the
            // source without Mode=TwoWay.
            TextProperty = DependencyProperty.Register(
                                                       "Text",
                                                       typeof(string),
                                                       typeof(AutoCompleteComboBoxWPF),
                                                       new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

            // Replacing the list runs AutoCompleteListChanged, which rebuilds Items from the new
            // list.
            AutoCompleteListProperty =
             DependencyProperty
             .Register
             (
              "AutoCompleteList",
              typeof(ISuggestionList),
              typeof(AutoCompleteComboBoxWPF),
              new PropertyMetadata(
                                   null,
                                   new PropertyChangedCallback(AutoCompleteListChanged)
                                  )
             );

            DefaultStyleKeyProperty.OverrideMetadata(typeof(AutoCompleteComboBoxWPF),
                                                     new FrameworkPropertyMetadata(typeof(AutoCompleteComboBoxWPF)));
        }

        public AutoCompleteComboBoxWPF()
        {
            // Each command pairs an execute method with a can-execute check, and each execute
            // method repeats that check itself.
            _addToListCommand = new DelegateCommand(AddEnteredReasonToList, CanAddEnteredReasonToList);
            _editListCommand = new DelegateCommand(EditList, CanEditList);
        }

        /// <summary>
        /// The empty delegate keeps the event non-null, so it can be raised without a null check.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<bool>> IsAutoCompleteListEditorOpenChanged = delegate { };

        private void InvokeIsAutoCompleteListEditorOpenChanged(bool newValue)
        {
            // The old value is derived as the negation of the new one. This holds only because the
            // property setter raises the event solely when the value actually flips.
            this.IsAutoCompleteListEditorOpenChanged(this,
                                                     new PropertyChangedEventArgs<bool>(!newValue, newValue));
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        private string TrimmedText
        {
            // A null Text counts as empty. For example, "  Foo " becomes "Foo".
            get { return (Text ?? string.Empty).Trim(); }
        }

        public ISuggestionList AutoCompleteList
        {
            get { return (ISuggestionList)GetValue(AutoCompleteListProperty); }
            set { SetValue(AutoCompleteListProperty, value); }
        }

        private static void AutoCompleteListChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Assigning the same list instance again does not rebuild Items.
            if (ReferenceEquals(e.OldValue, e.NewValue))
            {
                return;
            }

            var self = (AutoCompleteComboBoxWPF)d;

            self.UpdateItems();
        }

        #region AddToListCommand

        public ICommand AddToListCommand
        {
            get { return _addToListCommand; }
        }

        private bool CanAddEnteredReasonToList()
        {
            string trimmed = TrimmedText;

            // The order of the checks matters. _items is null while no list is assigned, and the
            // first check stops Contains from being reached then. For example, Text " Foo " with
            // "Foo" already in Items gives false, so duplicates are not added.
            return IsWritableListAssigned()
                   && !string.IsNullOrEmpty(trimmed)
                   && (!_items.Contains(trimmed));
        }

        private void AddEnteredReasonToList()
        {
            // Guards direct Execute calls that bypass the command's CanExecute.
            if (!CanAddEnteredReasonToList())
            {
                throw new InvalidOperationException();
            }

            string trimmed = TrimmedText;

            if (trimmed.Length != 0)
            {
                ISuggestionList autoComplete = AutoCompleteList;

                autoComplete.Add(trimmed);
                // Saves right after adding, then rebuilds Items so the new entry appears and the
                // same text can no longer be added.
                autoComplete.SaveChanges();

                UpdateItems();
            }
        }

        private readonly ICommand _addToListCommand;

        #endregion AddToListCommand

        #region EditListCommand

        public ICommand EditListCommand
        {
            get { return _editListCommand; }
        }

        private bool CanEditList()
        {
            return IsWritableListAssigned();
        }

        private void EditList()
        {
            if (!CanEditList())
            {
                throw new InvalidOperationException();
            }

            try
            {
                // The editor receives the live list rather than Items. The using block disposes
                // the form after the dialog returns.
                using (var editForm = new SuggestionListEditForm(AutoCompleteList, string.Empty))
                {
                    try
                    {
                        // The flag is set before the modal dialog and cleared in finally, so
                        // listeners see the editor as open for the dialog's whole lifetime even if
                        // it throws.
                        IsAutoCompleteListEditorOpen = true;
                        editForm.TopMost = true;
                        editForm.ShowDialog();

                        // Rebuilds Items because the editor may have changed the list.
                        UpdateItems();
                    }
                    finally
                    {
                        IsAutoCompleteListEditorOpen = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while creating or showing the editor is logged and reported as an
                // error status instead of propagating to the command's caller.
                IAppEventLogger errorLogger = ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger;
                errorLogger.LogError(ex);
                IUserInteractionService uis = ApplicationWideServices.Lookup<IUserInteractionService>();
                uis.DisplayStatus(AppEventLogger.GetShortExceptionMessage(ex), MessageBoxImage.Error);
            }
        }

        private readonly ICommand _editListCommand;

        #endregion EditListCommand

        private bool IsWritableListAssigned()
        {
            ISuggestionList autoComplete = AutoCompleteList;
            // A null or read-only list disables both commands.
            return autoComplete != null && !autoComplete.IsReadOnly;
        }

        public ObservableCollection<string> Items
        {
            get { return _items; }
            private set
            {
                // Setting the same instance raises no notification.
                if (ReferenceEquals(_items, value))
                {
                    return;
                }

                _items = value;
                InvokePropertyChanged("Items");
            }
        }

        private ObservableCollection<string> _items;

        private void UpdateItems()
        {
            ISuggestionList autoComplete = AutoCompleteList;
            // Builds a new copy each time. The reference changes, so the Items setter always
            // notifies, and bindings see a fresh snapshot.
            Items = (autoComplete != null) ? new ObservableCollection<string>(autoComplete) : null;
        }

        public bool IsAutoCompleteListEditorOpen
        {
            get { return _isAutoCompleteListEditorOpen; }
            private set
            {
                // Skipping equal values ensures IsAutoCompleteListEditorOpenChanged fires only on
                // a real flip, which its old-value derivation relies on.
                if (_isAutoCompleteListEditorOpen == value)
                {
                    return;
                }

                _isAutoCompleteListEditorOpen = value;
                InvokePropertyChanged("IsAutoCompleteListEditorOpen");
                InvokeIsAutoCompleteListEditorOpenChanged(value);
            }
        }

        private bool _isAutoCompleteListEditorOpen;

        public static readonly DependencyProperty TextProperty;
        public static readonly DependencyProperty AutoCompleteListProperty;

        /// <summary>
        /// Starts with an empty delegate so InvokePropertyChanged needs no null check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        private void InvokePropertyChanged(string propertyName)
        {
            this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
