/*
 * A command that does nothing: it always reports it can execute, ignores CanExecuteChanged
 * subscriptions, and as a markup extension returns itself so XAML can assign it directly.
 */
using System;
using System.Windows.Input;
using System.Windows.Markup;

namespace ObroRo.Common.Presentation.MVVMCore
{
    public sealed class DummyCommand : MarkupExtension, ICommand
    {
        #region Overrides of MarkupExtension

        public override Object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        #endregion

        #region Explicit implementation of ICommand interface

        void ICommand.Execute(object parameter)
        {
        }

        bool ICommand.CanExecute(object parameter)
        {
            return true;
        }

        event EventHandler ICommand.CanExecuteChanged
        {
            // Handlers are discarded since the command's state never changes.
            add {}
            remove {}
        }

        #endregion
    }
}
