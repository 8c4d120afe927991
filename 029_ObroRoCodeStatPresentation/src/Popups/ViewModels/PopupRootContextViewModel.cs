/*
 * Acts as a root view model with no parent context that hosts one blocking popup and passes
 * activation and close requests on to it.
 */
using System;
using ObroRo.CodeStat.Presentation.Core;

namespace ObroRo.CodeStat.Presentation.Popups.ViewModels
{
    public class PopupRootContextViewModel : RootAsyncViewModel, IBlockingPopup
    {
        #region constructor

        public PopupRootContextViewModel()
            : base(null)
        {
        }

        #endregion

        #region properties

        public IBlockingPopup PopupViewModel
        {
            get { return _popupViewModel; }
            set
            {
                // The title follows the hosted popup's DisplayName, taken only when
                // ChangeRefProperty reports a change. Clearing the popup gives an empty title.
                if (ChangeRefProperty("PopupViewModel", ref _popupViewModel, value))
                {
                    DisplayName = value == null ? string.Empty : value.DisplayName;
                }
            }
        }

        #endregion

        #region IBlockingPopup interface implementation

        void IBlockingPopup.PopupActivated()
        {
            var popupViewModel = PopupViewModel;

            if (popupViewModel == null)
            {
                // Activation without a hosted popup is an invalid call.
                throw new InvalidOperationException();
            }

            popupViewModel.PopupActivated();
        }

        public bool TryClose()
        {
            var popupViewModel = PopupViewModel;
            // With no hosted popup the close is refused; otherwise the hosted popup decides.
            return popupViewModel != null && popupViewModel.TryClose();
        }

        #endregion

        #region data

        private IBlockingPopup _popupViewModel;

        #endregion
    }
}
