using System;
using System.Runtime.InteropServices;
using System.ServiceProcess;

namespace ObroRo.SDK.Integration
{
    /// <summary>
    /// <para>Interface IImportingServiceController is hosted by ActiveX control belonging to the External.NET control</para>
    /// assembly. It is implemented by the CodeStatDataModel native assembly.
    /// <seealso cref="ObroRo.SDK.Integration.ImportingServiceController"/>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComVisible(true), Guid("632F5611-6A5F-4C1C-A097-1CF0342214D9")]
    public interface IImportingServiceController : IDisposable
    {
        #region Methods
        /// <summary>
        /// Returns the Windows service states defined by System.ServiceProcess.
        /// </summary>
        ServiceControllerStatus GetServiceStatus();       
 
        void StartService();

        void StopService();

        /// <summary>
        /// Hidden from COM, so COM callers can only use the overload that takes a timeout.
        /// </summary>
        [ComVisible(false)]
        void WaitForServiceStatus(ServiceControllerStatus status);

        void WaitForServiceStatus(ServiceControllerStatus status, TimeSpan timeout);

        void RetryImportFailures();
        #endregion
    }
}
