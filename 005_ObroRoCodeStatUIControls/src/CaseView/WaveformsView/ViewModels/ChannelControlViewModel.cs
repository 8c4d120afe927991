/*
 * Presents one channel of a continuous viewer as a bindable show or hide toggle. Availability and
 * shown state are never stored here; both are read from the delayed-bound viewer proxy each time
 * they are requested. When the proxy raises IsViewerSetChanged, the handler re-raises change
 * notifications for CanBeShown and IsShown, since both depend on which viewer is bound. Setting
 * IsShown writes through to the proxy. The event subscription made in the constructor is removed
 * in Dispose.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ObroRo.CSS.ToolBox;
using ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation;
using ObroRo.Common.Presentation.MVVMCore;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.ViewModels
{
    public class ChannelControlViewModel : ViewModelBase
    {
        #region Fields

        private readonly ContinuousViewerDelayedBoundProxy _viewerProxy;

        private readonly RegionId _channel;

        #endregion

        #region Constructor

        public ChannelControlViewModel(ContinuousViewerDelayedBoundProxy viewerProxy, RegionId channel)
            :base(channel.ToLocalizedString())
        {
            if (viewerProxy == null)
            {
                throw new ArgumentNullException("viewerProxy");
            }

            _viewerProxy = viewerProxy;
            _channel = channel;

            // This subscription keeps the view model reachable from the proxy until Dispose
            // removes it.
            _viewerProxy.IsViewerSetChanged += ViewerProxyIsViewerSetChanged;
        }

        #endregion
        
        #region IDisposable

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Free the managed objects.
            //
            if (base.IsDisposed)
            {
                return;
            }

            try
            {
                // The handler is detached only on explicit disposal, not on the finalizer path
                // where disposing is false.
                if (disposing)
                {
                    _viewerProxy.IsViewerSetChanged -= ViewerProxyIsViewerSetChanged;
                }
            }
            finally
            {
                // Call the base version (which will signal disposal complete).
                base.Dispose(disposing);
            }
        }

        #endregion

        #region Event Handlers

        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "ObroRo.Common.Presentation.MVVMCore.ViewModelBase.NotifyPropertyChanged(System.String)", Justification = "Won't fix this bug.")]
        private void ViewerProxyIsViewerSetChanged(object sender, EventArgs e)
        {
            // Both properties are computed from the proxy, so binding a different viewer can
            // change them without any setter here running.
            NotifyPropertyChanged(ReflectionHelper.GetPropertyName<ChannelControlViewModel, bool>(this, x => x.CanBeShown));
            NotifyPropertyChanged(ReflectionHelper.GetPropertyName<ChannelControlViewModel, bool>(this, x => x.IsShown));
        }

        #endregion

        #region Properties

        public RegionId Channel
        {
            get { return _channel; }
        }

        public bool CanBeShown
        {
            get { return _viewerProxy.IsChannelAvailable(_channel); }
        }

        public bool IsShown
        {
            get { return _viewerProxy.IsChannelShown(_channel); }
            set
            {
                // An unchanged value returns early, so there is no proxy call and no notification.
                if (value == IsShown)
                {
                    return;
                }

                // Switching on a channel that is not available throws; switching a shown channel
                // off is not checked.
                if (value && !CanBeShown)
                {
                    throw new InvalidOperationException();
                }

                _viewerProxy.SetIsChannelShown(_channel, value);
                // The notification follows the write, so a binding that re-reads IsShown queries
                // the proxy after the change has been handed to it.
                NotifyPropertyChanged("IsShown");
            }
        }
        #endregion
    }
}
