using System;
using System.Threading;
using ObroRo.CodeStat.Presentation.Core;

namespace ObroRo.CodeStat.UI.ImportAssistant.ViewModels
{
    /// <summary>
    /// The cancellable <see cref="ChildAsyncViewModel"/>.
    /// </summary>
    public class CancellablePopupViewModel : ChildAsyncViewModel, IBlockingPopup
    {
        #region Fields & Consts.

        /// <summary>
        /// The event handler for the Finidhed event.
        /// </summary>
        private EventHandler<PopupResultEventArgs> _onFinished;

        #endregion Fields & Consts.

        #region Constructors.

        public CancellablePopupViewModel(IRootContext rootContext) : base(rootContext)
        {
        }


        #endregion Constructors.

        #region Events.

        /// <summary>
        /// The event triggered when we are finished.
        /// </summary>
        public event EventHandler<PopupResultEventArgs> Finished
        {
            // Lock-free subscribe. Combine with a snapshot and publish only if the field still
            // holds that snapshot, otherwise retry with the newer value, so concurrent subscribers
            // are never lost.
            add
            {
                EventHandler<PopupResultEventArgs> prevHandler;
                EventHandler<PopupResultEventArgs> currHandler = _onFinished;

                do
                {
                    prevHandler = currHandler;
                    var nextHandler = (EventHandler<PopupResultEventArgs>)Delegate.Combine(prevHandler, value);
                    currHandler = Interlocked.CompareExchange(ref _onFinished, nextHandler, prevHandler);
                } while (currHandler != prevHandler);
            }

            // Same compare-and-swap loop with Delegate.Remove. Removing a handler that was never
            // added leaves the list unchanged.
            remove
            {
                EventHandler<PopupResultEventArgs> prevHandler;
                EventHandler<PopupResultEventArgs> currHandler = _onFinished;

                do
                {
                    prevHandler = currHandler;
                    var nextHandler = (EventHandler<PopupResultEventArgs>)Delegate.Remove(prevHandler, value);
                    currHandler = Interlocked.CompareExchange(ref _onFinished, nextHandler, prevHandler);
                } while (currHandler != prevHandler);
            }
        }

        /// <summary>
        /// Cause the <see cref="Finished"/> handler to be called.
        /// </summary>
        protected void InvokeFinished(bool isPopupAccepted)
        {
            // Copy to a local so a concurrent unsubscribe between the null check and the call
            // cannot cause a NullReferenceException.
            var finishedHandler = _onFinished;
            if (finishedHandler != null)
                finishedHandler(this, new PopupResultEventArgs() { PopupAccepted = isPopupAccepted });
        }

        #endregion

        #region IBlockingPopup Members

        public void PopupActivated()
        {
        }

        /// <summary>
        /// Closing is never refused and always reports the popup as not accepted.
        /// </summary>
        public bool TryClose()
        {
            InvokeFinished(false);
            return true;
        }

        #endregion // IBlockingPopup Members

    }

    /// <summary>
    /// The arguments passed to the blocking popup view model.
    /// </summary>
    public class PopupResultEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets a value indicating if the popup has been accepted
        /// </summary>
        public bool PopupAccepted { get; set; }
    }
}
