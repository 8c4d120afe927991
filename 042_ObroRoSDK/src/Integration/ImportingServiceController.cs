using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;

using ObroRo.ImportingService.Common;
using ObroRo.SDK.Exceptions;
using ObroRo.SDK.Resources;

namespace ObroRo.SDK.Integration
{
    /// <summary>
    /// Controls the LifeStat ImportingService.
    /// </summary>
    /// <remarks>
    ///     This type can be used to start and stop the ImportingService and if required
    ///     re-submit any failed import attempts. Although re-importing failed files can
    ///     be done manually, this type will simply all aspects of integration that are
    ///     most often problematic.
    /// </remarks>
    [ProgId("SDK10.Integration.ImportingServiceController")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IImportingServiceController))]
    [Guid("86FFAA69-7790-4811-8450-B9048214645C")]
    [ComVisible(true)]
    public class ImportingServiceController : DisposableSdkObject, IImportingServiceController
    {
        /// <summary>
        /// The (optional) service controller.
        /// </summary>
        /// <remarks>
        ///     This member will be null if the service is not installed.
        /// </remarks>
        private ServiceController _serviceController;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportingServiceController"/> class.
        /// </summary>
        public ImportingServiceController()
        {
            // Fail fast when the service is missing, so every instance holds a controller from
            // here until it is disposed.
            if (!IsServiceInstalled())
            {
                throw new ServiceIsNotInstalledException(Resources.LocalizableStrings.ImporterIsNotInstalledError);
            }

            _serviceController = new ServiceController(Constants.ImportingServiceName);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// if set to <c>true</c> this method is executed as a result of an explicit call from
        /// client code. If set to <c>false</c> this method is executed its called by the .NET finalizer.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Base disposal sits in finally so it runs even if disposing the controller throws.
            try
            {
                // A repeated Dispose returns here, but the finally block still passes the call on
                // to the base class.
                if (IsDisposed)
                {
                    return;
                }

                // The controller is a managed object, so it is released only on an explicit
                // Dispose and never from the finalizer.
                if (disposing)
                {
                    // Ensure only one thread calls dispose on the service.
                    //  note: only one thread will get the Dispose call since
                    //        we set _serviceController to null in the same
                    //        atomic step.
                    var serviceController = Interlocked.Exchange(ref _serviceController, null);
                    if (serviceController != null)
                    {
                        serviceController.Dispose();
                    }
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Determines whether the LifeStat ImportingService is installed.
        /// </summary>
        /// <returns>True if the service is installed; otherwise false.</returns>
        public static bool IsServiceInstalled()
        {
            EnsureCanUseSdkType(typeof(ImportingServiceController));

            // Every installed service is enumerated on each call, and the name comparison is exact
            // and case-sensitive.
            return ServiceController
                .GetServices()
                .Any(x => x.ServiceName == Constants.ImportingServiceName);
        }

        /// <summary>
        /// Gets the importing service's status.
        /// </summary>
        /// <returns>The service's <see cref="ServiceControllerStatus"/>.</returns>
        public ServiceControllerStatus GetServiceStatus()
        {
            EnsureNotDisposed();

            // ServiceController caches Status, so without Refresh this would report the value from
            // the previous read.
            _serviceController.Refresh();
            return _serviceController.Status;
        }

        /// <summary>
        /// Starts the importing service.
        /// </summary>
        public void StartService()
        {
            EnsureNotDisposed();

            // Start only issues the request and returns. Call WaitForServiceStatus to wait for
            // Running.
            _serviceController.Start();
        }

        /// <summary>
        /// Stops the importing service.
        /// </summary>
        public void StopService()
        {
            EnsureNotDisposed();

            // Stop only issues the request and returns. Use WaitForServiceStatus to wait for
            // Stopped.
            _serviceController.Stop();
        }

        /// <summary>
        /// Waits for the service to transition to the specified status.
        /// </summary>
        /// <param name="status">The desired <see cref="ServiceControllerStatus"/>.</param>
        public void WaitForServiceStatus(ServiceControllerStatus status)
        {
            EnsureNotDisposed();

            // Without a timeout this blocks until the status is reached, which may never happen.
            _serviceController.WaitForStatus(status);
        }

        /// <summary>
        /// Waits for the service to transition to the specified status.
        /// </summary>
        /// <param name="status">The desired <see cref="ServiceControllerStatus"/>.</param>
        /// <param name="timeout">A <see cref="TimeSpan"/> describing the allowed wait period.</param>
        public void WaitForServiceStatus(ServiceControllerStatus status, TimeSpan timeout)
        {
            EnsureNotDisposed();

            // Throws System.ServiceProcess.TimeoutException if the status is not reached within
            // the timeout.
            _serviceController.WaitForStatus(status, timeout);
        }

        /// <summary>
        /// Submits a previously failed import request.
        /// </summary>
        public void RetryImportFailures()
        {
            EnsureNotDisposed();

            // Only a fully stopped service qualifies. StopPending and every other state throw, so
            // files are never moved while the service runs.
            if (GetServiceStatus() != ServiceControllerStatus.Stopped)
            {
                throw new InvalidOperationException();
            }

            // Both lookups create their folder if it is missing. They throw
            // SdkConfigurationException if the path is not configured.
            var importDir = ImporterDirectory.Import.GetDirectoryInfo();
            var importFailedDir = ImporterDirectory.FailedImport.GetDirectoryInfo();

            // The result of the move is ignored; the user can check the failed
            // import dir to see what didn't process.
            FileSystemHelper.TryMoveContents(importFailedDir, importDir);
        }
    }
}
