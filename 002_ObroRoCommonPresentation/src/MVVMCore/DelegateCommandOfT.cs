namespace ObroRo.Common.Presentation.MVVMCore
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// An <see cref="ICommand"/> whose delegates can be attached for <see cref="Execute"/> and <see cref="CanExecute"/>.
    /// </summary>
    public class DelegateCommand<T> : DelegateCommandBase, ICommand
    {
        private readonly Action<T> _executeMethod;
        private readonly Func<T, bool> _canExecuteMethod;

        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, null, false)
        {
        }

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
            : this(executeMethod, canExecuteMethod, false)
        {
        }

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod, bool isAutomaticRequeryDisabled)
            : base(isAutomaticRequeryDisabled)
        {
            if (executeMethod == null)
            {
                throw new ArgumentNullException("executeMethod");
            }

            _executeMethod = executeMethod;
            _canExecuteMethod = canExecuteMethod;
        }

        public bool CanExecute(T parameter)
        {
            // If there was no can execute supplied then 
            // always execute and return true.
            return _canExecuteMethod == null || _canExecuteMethod(parameter);
        }

        public void Execute(T parameter)
        {
            if (_executeMethod != null)
            {
                _executeMethod(parameter);                
            }
        }

        /// <summary>
        /// True only when no predicate was supplied.
        /// </summary>
        protected override bool IsAlwaysCanExecute()
        {
            return _canExecuteMethod == null;
        }

        /// <summary>
        /// WPF may pass null before a bound parameter is ready. Unboxing null to a value type
        /// throws, so for a non-nullable value type T the answer is given without calling the
        /// predicate. Nullable T passes through, because casting null to it gives null.
        /// </summary>
        bool ICommand.CanExecute(object parameter)
        {
            // if T is of value type and the parameter is not
            // set yet, then return false if CanExecute delegate
            // exists, else return true
            bool isGenericTypeOrNullableType = (typeof(T).IsGenericType && typeof(T).GetGenericTypeDefinition() == typeof(Nullable<>));
            if (parameter == null && typeof(T).IsValueType && !isGenericTypeOrNullableType)
            {
                return (_canExecuteMethod == null);
            }

            return CanExecute((T)parameter);
        }

        void ICommand.Execute(object parameter)
        {
            Execute(parameter == null ? default(T) : (T)parameter);
        }
    }
}
