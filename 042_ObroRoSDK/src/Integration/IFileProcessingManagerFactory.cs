using System;
using System.Runtime.InteropServices;

namespace ObroRo.SDK.Integration
{
    /// <summary>
    /// <para>Interface IFileProcessingManagerFactory is hosted by ActiveX control belonging to the External.NET control assembly.</para>
    /// <para>It is implemented by the SdkIntegration native assembly.</para>
    /// </summary>
    /// See Also:
    ///   <see cref="ObroRo.SDK.Integration.FileProcessingManagerFactory"/>
    [ComVisible(true), Guid("5C7B234E-0881-4506-B860-8057473EE0DF"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFileProcessingManagerFactory
    {
        #region Methods
        /// <summary>
        /// Only the destination directory can be specified, the source being taken from the configuration.
        /// </summary>
        /// <param name="destinationDirectory"></param>
        /// <returns></returns>
        IFileProcessingManager CreateFileProcessingManager(string destinationDirectory);

        /// <summary>
        /// Both source and destination directories can be specified manually.
        /// </summary>
        /// <param name="sourceDirectory"></param>
        /// <param name="destinationDirectory"></param>
        /// <returns></returns>
        IFileProcessingManager CreateFileProcessingManager(string sourceDirectory, string destinationDirectory);
        #endregion
    }
}
