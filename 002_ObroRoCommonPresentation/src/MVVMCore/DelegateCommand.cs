#region Using Directives

using System;
using System.Windows.Input;

#endregion

namespace ObroRo.Common.Presentation.MVVMCore
{
    /// <summary>
    ///     Provides an implementation for ICommand in the MVVM pattern.
    ///     Represents a command where the work it performs is passed in as a delegate to the constructor.
    /// </summary>
    public class DelegateCommand : DelegateCommandBase, ICommand
    {
        /// <summary>
        /// Never null after construction, because the constructor rejects a null action.
        /// </summary>
        private readonly Action _executeMethod;
        /// <summary>
        /// May be null, which means the command is always enabled.
        /// </summary>
        private readonly Func<bool> _canExecuteMethod;

        #region Constructs and initializes a new instance of the DelegateCommand class.

        /// <summary>
        ///     Constructs and initializes a new instance of the DelegateCommand class.
        /// </summary>
        /// <param name="executeMethod">The delegate to execute when Execute is called on the command.</param>
        public DelegateCommand(Action executeMethod)
            : this(executeMethod, null, false)
        {
        }

        /// <summary>
        ///     Constructs and initializes a new instance of the DelegateCommand class.
        /// </summary>
        /// <param name="executeMethod">The delegate to execute when Execute is called on the command.</param>
        /// <param name="canExecuteMethod">The delegate to execute when CanExecute is called on the command. This can be null.</param>
        /// <exception cref="ArgumentNullException">If the executeMethod delegate is null.</exception>
        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
            : this(executeMethod, canExecuteMethod, false)
        {
        }

        /// <summary>
        ///     Constructs and initializes a new instance of the DelegateCommand class.
        /// </summary>
        /// <param name="executeMethod">The delegate to execute when Execute is called on the command.</param>
        /// <param name="canExecuteMethod">The delegate to execute when CanExecute is called on the command. This can be null.</param>
        /// <param name="isAutomaticRequeryDisabled">
        ///     When <c>true</c>, this command will not automatically requery for CanExecute when
        ///     CommandManager.RequerySuggested is received. Instead, an explicit requery may be made by calling
        ///     <see cref="DelegateCommandBase.RaiseCanExecuteChanged" />
        /// </param>
        /// <exception cref="ArgumentNullException">If the <paramref name="executeMethod" /> delegate is null.</exception>
        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod, bool isAutomaticRequeryDisabled)
            : base(isAutomaticRequeryDisabled)
        {
            // Checked here so a missing action fails when the command is built rather than on
            // first execution.
            if (executeMethod == null)
                throw new ArgumentNullException("executeMethod");
            _executeMethod = executeMethod;
            _canExecuteMethod = canExecuteMethod;
        }

        #endregion
        /// <summary>
        /// Determines if _ExecuteMethod can be executed.
        /// </summary>
        /// <returns></returns>
        public bool CanExecute()
        {
            // Short-circuits, so with no predicate the command is enabled and nothing is invoked.
            return _canExecuteMethod == null || _canExecuteMethod();
        }

        /// <summary>
        /// Executes _ExecuteMethod.
        /// </summary>
        public void Execute()
        {
            if (_executeMethod != null)
                _executeMethod();
        }
        /// <summary>
        /// For ICommand interface.
        /// </summary>
        /// <returns></returns>
        protected override bool IsAlwaysCanExecute()
        {
            // ReSharper disable once ConvertIfStatementToReturnStatement
            if (_canExecuteMethod == null)
                return true;
            // True only when the command was built without a canExecute delegate.
            return false;
        }

        // Hiding to avoid ambiguity between DelegateCommand and DelegateCommand<T>
        /// <summary>
        /// Determines if the given command can execute on the given parameter, but the parameter is never used
        /// </summary>
        /// <param name="parameter">Unused</param>
        /// <returns>True if the command can execute</returns>
        bool ICommand.CanExecute(object parameter)
        {
            // Bindings may pass a CommandParameter, but it is discarded.
            return CanExecute();
        }

        // Hiding to avoid ambiguity between DelegateCommand and DelegateCommand<T>
        /// <summary>
        /// Executes the given command, but the parameter is never used
        /// </summary>
        /// <param name="parameter">Unused</param>
        void ICommand.Execute(object parameter)
        {
            // The parameter is discarded, because the stored action takes no arguments.
            Execute();
        }
    }
}
