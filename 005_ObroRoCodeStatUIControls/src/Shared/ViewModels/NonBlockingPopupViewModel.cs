/*
 * A popup view model whose open state is the IsActive flag. Setting it to a new value raises
 * IsActiveChanging, updates the property through ChangeValueProperty, then raises IsActiveChanged;
 * both events carry the old and the new value. CancelCommand closes the popup by setting IsActive
 * to false.
 */
using System;
using System.Windows.Input;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CSS.ToolBox.Events;

namespace ObroRo.CodeStat.UI.Controls.Shared.ViewModels
{
    public class NonBlockingPopupViewModel : ChildAsyncViewModel
    {
        private bool _isActive;

        public NonBlockingPopupViewModel( IRootContext rootContext )
            : base( rootContext )
        {
        }

        #region IsActiveChanged event

        public event EventHandler<PropertyChangedEventArgs<bool>> IsActiveChanged;

        private void InvokeIsActiveChanged( bool oldValue, bool newValue )
        {
            // Copying the delegate to a local keeps the null check and the call on the same
            // handler list, even if a handler unsubscribes in between.
            var handler = IsActiveChanged;

            if ( handler != null )
                handler( this, new PropertyChangedEventArgs<bool>( oldValue, newValue ) );
        }

        #endregion

        #region IsActiveChanging event

        public event EventHandler<PropertyChangingNonCancelableEventArgs<bool>> IsActiveChanging;

        private void InvokeIsActiveChanging( bool oldValue, bool newValue )
        {
            var handler = IsActiveChanging;

            if ( handler != null )
                handler( this, new PropertyChangingNonCancelableEventArgs<bool>( oldValue, newValue ) );
        }

        #endregion

        #region Commands

        private DelegateCommand _cancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? ( _cancelCommand = new DelegateCommand(
                    () =>
                    {
                        HandleExceptions( () => { ExecuteCancel(); } );
                    } ) );
            }
        }

        #endregion

        #region Properties

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                // An equal value returns early, so neither event fires when nothing changes.
                if ( _isActive == value )
                    return;

                // Changing handlers see the old value still stored, and Changed handlers see the
                // new one. For example, going from false to true raises Changing(false, true),
                // stores true, then raises Changed(false, true).
                OnIsActiveChanging( value );
                ChangeValueProperty( "IsActive", ref _isActive, value );
                OnIsActiveChanged( value );
            }
        }

        #endregion

        #region Methods

        protected virtual void OnIsActiveChanged( bool newValue )
        {
            // A bool that gets past the equality check always has the opposite old value, so
            // !newValue is passed as the old value.
            InvokeIsActiveChanged( !newValue, newValue );
        }

        protected virtual void OnIsActiveChanging( bool newValue )
        {
            InvokeIsActiveChanging( !newValue, newValue );
        }

        protected virtual void ExecuteCancel()
        {
            // Cancelling an inactive popup does nothing, since the setter ignores an unchanged
            // value.
            IsActive = false;
        }

        #endregion
    }
}
