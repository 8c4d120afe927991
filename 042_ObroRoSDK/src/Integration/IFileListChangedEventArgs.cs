using System;
using System.Runtime.InteropServices;

namespace ObroRo.SDK.Integration
{    
    /// <summary>
    /// <para>Interface IFileListChangedEventArgs is hosted by ActiveX control belonging to the External.NET control</para>
    /// assembly. It is implemented by the SdkIntegration native assembly.
    /// <seealso cref="ObroRo.SDK.Integration.FileListChangedEventArgs"/>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [ComVisible(true), Guid("17B0B263-68A6-435A-89C4-77A38F95A56B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFileListChangedEventArgs
    {
        #region Properties

        /// <summary>
        /// :self-link:`The file that was affected. <cscsflceafile>`
        /// </summary>
        ISdkFile File { get;}
        #endregion
    }
}
