using System;
using System.Linq;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.SDK.Attributes;
using ObroRo.SDK.Exceptions;
using ObroRo.SDK.Resources;

namespace ObroRo.SDK
{
    /// <summary>
    /// Represents the base disposable type for all SDK types.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Under redesign.")]
    public abstract class DisposableSdkObject : SdkObject, IDisposable
    {
        private bool _isDisposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="DisposableSdkObject"/> type.
        /// </summary>
        /// <exception cref="SdkNotInitializedException">SDK is not initialized. See <see cref="SdkInitializer.Initialize(string, Version)"/>.</exception>
        protected DisposableSdkObject()
        {
            // The SdkObject constructor has already run these checks on the same runtime type
            // before this body.
            if (!SdkInitializer.IsInitialized)
                throw new SdkNotInitializedException(LocalizableStrings.SdkNotInitializedError);

            var featureAttributes = GetType().GetCustomAttributes(typeof(FeatureAttribute), true).OfType<FeatureAttribute>().ToArray();
            var featureKeyInfo = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.FeatureInfo.FeatureKeyInfo;
            // !IsEnabled ^ ShouldBeDisabled negates the rule in IsSdkTypeAllowed, so this throws
            // when any attribute fails. A feature that is off and not marked ShouldBeDisabled
            // gives true ^ false = true.
            if (featureAttributes.Any(f => !featureKeyInfo.IsEnabled(f.Feature) ^ f.ShouldBeDisabled))
                throw new InvalidOperationException(LocalizableStrings.FeatureIsDisabledInFeatureKeyError);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Under redesign.")]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing"> if set to <c>true</c> [disposing]. If false, the method has been called by the runtime from inside the finalizer and you should not reference
        /// other objects. Only unmanaged resources can be disposed safely.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The bool disposed is used so this code can be called multiple times without exception.
            // Note disposing has been done.
            if (!_isDisposed)
            {
                // The flag is set before the event fires, so a handler that calls Dispose again
                // returns at once.
                _isDisposed = true;
                // With disposing false, the Disposed event is not raised.
                if (disposing)
                {
                    // The bool disposing is used so the code knows there are other managed objects
                    // that can be disposed.  Called from the IDispose interface.
                    InvokeDisposed();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the object has been already disposed or not.
        /// </summary>
        /// <value>
        /// <c>true</c> if the object has been already disposed; otherwise, <c>false</c>.
        /// </value>
        public bool IsDisposed { get { return _isDisposed; } }

        /// <summary>
        /// Ensures that a current object has not been already disposed.
        /// An exception is thrown if a current object has been already disposed.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Object has been already disposed.</exception>
        protected void EnsureNotDisposed()
        {
            // Derived members call this before touching state released on dispose.
            if (_isDisposed)
                throw new ObjectDisposedException(GetType().FullName, LocalizableStrings.ObjectIsDisposedError);
        }

        #region Disposed event
        /// <summary>
        /// Event handler fired when an object is disposed.
        /// </summary>
        public event EventHandler Disposed;

        private void InvokeDisposed()
        {
            // The delegate is copied to a local so an unsubscribe on another thread between the
            // check and the call cannot leave a null delegate to invoke.
            var disposed = Disposed;
            if (disposed != null)
                disposed(this, EventArgs.Empty);
        } 
        #endregion

    }
}
