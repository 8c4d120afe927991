using System.Runtime.InteropServices;

namespace ObroRo.SDK.Configuration
{
    /// <summary>
    /// <para>Interface IPortInfo describes a communication port used for device communication.</para>
    /// <para>It is implemented by the CodeStatDataModel native assembly.</para>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [Guid("756F48CA-26F8-49C2-8E07-63AEF6357EF4"), ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPortInfo
    {
        #region Properties

        /// <summary>
        /// Port name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Port description.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Whether the port is enabled for device communication.
        /// </summary>
        bool IsEnabled { get; set; }

        /// <summary>
        /// Whether the port is available.
        /// </summary>
        bool IsAvailable { get; }
        #endregion
    }
}
