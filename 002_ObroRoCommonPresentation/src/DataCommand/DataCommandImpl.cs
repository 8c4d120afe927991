/*
 * ICommand that rewrites a bound value. On Execute, the IDataCommandAction receives the current
 * Property value, and its result is written back to Property, whose two-way binding carries it to
 * the source. Bindings for Property and CanExecute are attached in the constructor. The command
 * runs only while CanExecute is true and an Action is set. Changes to either raise
 * CanExecuteChanged, so command sources re-query. Handler subscription uses a lock-free
 * compare-exchange loop on the delegate field.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace ObroRo.Common.Presentation.DataCommand
{
    /// <summary>
    /// This ICommand implementation can update the source of a binding expression by an IDataCommandAction.
    /// It is to be instantiated and configured by DataCommandExtension.
    /// </summary>
    /// <remarks>
    /// This class is implemented in a write-once-read-optimized copy-on-write way. The Action and CanExecute
    /// properties are thread-safe to write and read after raising the ActionOrCanExecuteProperty_OnChanged event.
    /// </remarks>
    class DataCommandImpl : Freezable, ICommand
    {
        /// <summary>
        /// CreateInstanceCore needs this parameterless constructor when the freezable is cloned.
        /// </summary>
        public DataCommandImpl()
        {
            // Empty
        }

        public DataCommandImpl(IDataCommandAction action, BindingBase propertyBinding, BindingBase canExecuteBinding)
        {
            Action = action;
            // A null binding leaves the property at its default: Property stays null and
            // CanExecute stays true.
            if (propertyBinding != null)
                BindingOperations.SetBinding(this, PropertyProperty, propertyBinding);
            if (canExecuteBinding != null)
                BindingOperations.SetBinding(this, CanExecuteProperty, canExecuteBinding);
        }

        public static readonly DependencyProperty ActionProperty =
            DependencyProperty.Register("Action", typeof(IDataCommandAction), typeof(DataCommandImpl), new PropertyMetadata(null, ActionOrCanExecuteProperty_OnChanged));

        public IDataCommandAction Action
        {
            get => (IDataCommandAction)GetValue(ActionProperty);
            set => SetValue(ActionProperty, value);
        }

        /// <summary>
        /// Defaults to true, so without a CanExecute binding the command's availability depends
        /// only on whether Action is set.
        /// </summary>
        public static readonly DependencyProperty CanExecuteProperty =
            DependencyProperty.Register("CanExecute", typeof(bool), typeof(DataCommandImpl), new PropertyMetadata(true, ActionOrCanExecuteProperty_OnChanged));

        public bool CanExecute
        {
            get => (bool)GetValue(CanExecuteProperty);
            set => SetValue(CanExecuteProperty, value);
        }

        private static void ActionOrCanExecuteProperty_OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DataCommandImpl)d).InvokeCanExecuteChanged();
        }

        /// <summary>
        /// Two-way by default, so the binding set in the constructor writes results back to its
        /// source without an explicit mode.
        /// </summary>
        public static readonly DependencyProperty PropertyProperty =
            DependencyProperty.Register("Property", typeof(object), typeof(DataCommandImpl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public object Property
        {
            get => GetValue(PropertyProperty);
            set => SetValue(PropertyProperty, value);
        }

        #region ICommand implementation

        void ICommand.Execute(object parameter)
        {
            var action = Action;
            // Action is read once, so the check and the call use the same instance. Calling
            // Execute while disabled throws instead of doing nothing.
            if (!CanExecute || action == null) throw new InvalidOperationException();
            // Example: an action that negates a bool turns true into false, and assigning Property
            // sends false through the binding.
            Property = action.UpdateValue(Property);
        }

        /// <summary>
        /// The command parameter is ignored; only the two dependency properties decide.
        /// </summary>
        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute && Action != null;
        }

        private EventHandler commandCanExecuteChanged;
        public event EventHandler CanExecuteChanged
        {
            add
            {
                // Reads the current delegate, builds the combined one, and stores it only if the
                // field still holds what was read. If another thread changed the field in between,
                // CompareExchange returns the newer delegate and the loop retries with it.
                EventHandler oldValue, value2, newValue = commandCanExecuteChanged;
                do
                {
                    oldValue = newValue;
                    value2 = (EventHandler)Delegate.Combine(oldValue, value);
                    newValue = Interlocked.CompareExchange(ref commandCanExecuteChanged, value2, oldValue);
                } while (newValue != oldValue);
            }
            remove
            {
                EventHandler oldValue, value2, newValue = commandCanExecuteChanged;
                do
                {
                    oldValue = newValue;
                    value2 = (EventHandler)Delegate.Remove(oldValue, value);
                    newValue = Interlocked.CompareExchange(ref commandCanExecuteChanged, value2, oldValue);
                } while (newValue != oldValue);
            }
        }

        private void InvokeCanExecuteChanged()
        {
            // Copying the field to a local means a concurrent removal between the null check and
            // the call cannot leave a null delegate to invoke.
            var handler = commandCanExecuteChanged;
            if (handler != null)
            {
                handler(this, System.EventArgs.Empty);
            }
        }

        #endregion ICommand implementation

        /// <summary>
        /// The freezable cloning path creates the blank instance here before copying property
        /// values into it.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new DataCommandImpl();
        }
    }
}
