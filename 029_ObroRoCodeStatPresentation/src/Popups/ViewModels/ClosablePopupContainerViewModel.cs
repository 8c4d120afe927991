/*
 * Wraps another blocking popup with a title and a close command. Closing through either the
 * command or TryClose marks the container as closed and raises CloseRequested. PopupActivated is
 * forwarded to the wrapped popup.
 */
using System;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.Common.Presentation.MVVMCore;

namespace ObroRo.CodeStat.Presentation.Popups.ViewModels
{
    public class ClosablePopupContainerViewModel : ChildAsyncViewModel, IBlockingPopup
    {
        #region constructor

        public ClosablePopupContainerViewModel(IRootContext rootContext, string title, IBlockingPopup popupViewModel)
            : base(rootContext)
        {
            if (popupViewModel == null)
            {
                throw new ArgumentNullException("popupViewModel");
            }

            DisplayName = title;
            _popupViewModel = popupViewModel;

            // CanExecute turns false once IsClosed is set, so the command works only until the
            // first close.
            _closePopupCommand =
                new DelegateCommand(
                    () => HandleExceptions(InvokeCloseRequested),
                    () => !IsClosed);
        }

        #endregion

        #region methods

        #region event notifications

        // ReSharper disable once InconsistentNaming
        public event EventHandler CloseRequested;

        #endregion

        private void InvokeCloseRequested()
        {
            // IsClosed is set before handlers run, so they already see the closed state.
            IsClosed = true;
            // Copying the delegate to a local avoids a null reference if the last handler
            // unsubscribes between the check and the call.
            var handler = CloseRequested;
            if (handler != null)
            {
                handler.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion

        #region properties

        #region commands

        public System.Windows.Input.ICommand ClosePopupCommand
        {
            get { return _closePopupCommand; }
        }

        #endregion

        public IBlockingPopup PopupViewModel
        {
            get { return _popupViewModel; }
        }

        // ReSharper disable once ConvertToAutoProperty
        public bool IsClosed
        {
            get { return _isClosed; }
            private set { ChangeValueProperty("IsClosed", ref _isClosed, value); }
        }

        #endregion

        #region IBlockingPopup interface implementation

        void IBlockingPopup.PopupActivated()
        {
            _popupViewModel.PopupActivated();
        }

        /// <summary>
        /// Always grants the close without asking the wrapped popup, and raises CloseRequested each
        /// time it is called.
        /// </summary>
        public bool TryClose()
        {
            InvokeCloseRequested();

            return true;
        }

        #endregion

        #region data

        private bool _isClosed;

        private readonly IBlockingPopup _popupViewModel;

        private readonly DelegateCommand _closePopupCommand;

        #endregion
    }
}
