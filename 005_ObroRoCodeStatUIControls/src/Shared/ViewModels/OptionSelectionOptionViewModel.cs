using System;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CodeStat.Presentation.Core;
using System.Windows.Input;

namespace ObroRo.CodeStat.UI.Controls.Shared.ViewModels
{
    /// <summary>
    /// View-model for an option on the <see cref="DataEntryOptionSelectionViewModel"/>-class
    /// </summary>
    public class OptionSelectionOptionViewModel : ChildAsyncViewModel
    {
        /// <summary>
        /// Determines if the option can be selected
        /// </summary>
        private bool _canSelect;
        /// <summary>
        /// Created lazily by SelectCommand. CanSelect only raises CanExecuteChanged once it exists.
        /// </summary>
        private DelegateCommand _selectCommand;

        /// <summary>
        /// Event occurring when the option is selected
        /// </summary>
        public event EventHandler Selected;

        /// <summary>
        /// Internal method for invoking the event
        /// </summary>
        private void InvokeSelected()
        {
            // The local copy keeps a handler removed between the null check and the call from
            // causing a null reference.
            EventHandler handler = Selected;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Constructor that initializes the option
        /// </summary>
        /// <param name="rootContext">The rootcontext</param>
        /// <param name="displayName">The name to display in the view</param>
        public OptionSelectionOptionViewModel(IRootContext rootContext, string displayName)
            : base(rootContext)
        {
            DisplayName = displayName;
        }

        /// <summary>
        /// Gets the command used to indicate that the option shall be selected
        /// </summary>
        public ICommand SelectCommand
        {
            get
            {
                return _selectCommand ??
                    (_selectCommand = new DelegateCommand(
                        () => HandleExceptions(ExecuteSelect),
                        () => _canSelect,
                        true));
            }
        }

        /// <summary>
        /// Executes the select command
        /// </summary>
        private void ExecuteSelect()
        {
            // Guards calls that bypass CanExecute, such as invoking the command from code.
            if (!_canSelect)
                throw new InvalidOperationException();
            InvokeSelected();
        }

        /// <summary>
        /// Gets or sets a value indicating whether the option can be selectable
        /// </summary>
        public bool CanSelect
        {
            get
            {
                return _canSelect;
            }
            set
            {
                if (ChangeValueProperty("CanSelect", ref _canSelect, value))
                {
                    // Before SelectCommand is first read there is no command to notify. A command
                    // created later reads _canSelect directly.
                    if (_selectCommand != null)
                        _selectCommand.RaiseCanExecuteChanged();
                }
            }
        }
    }

}
