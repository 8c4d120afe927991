using System.Runtime.InteropServices;

namespace ObroRo.SDK.Types
{
    /// <summary>
    /// <para>Enumeration IActionResult is hosted by ActiveX control belonging to the External.NET control</para>
    /// assembly. It is implemented by the CodeStatViewControl native assembly.
    /// <para><see cref="ObroRo.SDK.Types.SdkActionResult"/></para>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [Guid("4AB396B4-18F9-49A3-AD2D-536FBC67450A"), ComVisible(true)]
    public enum SdkActionResult
    {
        /// <summary>
        /// Action result is not known.
        /// </summary>
        Unknown = 0,
        
        /// <summary>
        /// Action finished.
        /// </summary>
        Finished,
        
        /// <summary>
        /// Action cancelled.
        /// </summary>
        Canceled,
        
        /// <summary>
        /// Action failed.
        /// </summary>
        Failed
    }
}
