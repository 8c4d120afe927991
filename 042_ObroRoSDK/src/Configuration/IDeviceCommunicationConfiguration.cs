using System.Runtime.InteropServices;
using ObroRo.SDK.Types;

namespace ObroRo.SDK.Configuration
{
    /// <summary>
    /// <para>Interface IDeviceCommunicationConfiguration is hosted by ActiveX control belonging to the External.NET</para>
    /// <para>control assembly. It is implemented by the CodeStatDataModel native assembly.</para>
    /// <seealso cref="ObroRo.SDK.Configuration.SdkDeviceCommunicationConfiguration"/>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComVisible(true), Guid("0A488D97-8F31-4521-B508-F13C372F7017")]
    public interface IDeviceCommunicationConfiguration
    {
        #region Properties
        
        /// <summary>
        /// :self-link:`Communication ports configuration. <cscssdccports>`
        /// </summary>
        IPortInfoList Ports { get; }
        
        /// <summary>
        /// :self-link:`Whether to synchronize the device time prior to any communication. <cscssdccsynctime>`
        /// </summary>
        bool SyncDeviceTime { get; set; }
        
        /// <summary>
        /// :self-link:`Selects between the standard and extended connection timeout for device communication.
        /// <cscssdccconnectiontimeout>`
        /// </summary>
        SdkConnectionTimeout ConnectionTimeout { get; set; }
        #endregion
    }
}
