using System;
using System.Runtime.InteropServices;

namespace ObroRo.SDK.Types
{
    /// <summary>
    /// <para>Enumeration IDepthUnits is hosted by ActiveX control belonging to the External.NET control</para>
    /// <para>assembly. It is implemented by the CodeStatViewControl native assembly.</para>
    /// <para><see cref="ObroRo.SDK.Types.SdkDepthUnits"/></para>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [Guid("D2F06B02-973B-4FB9-A40F-2D1B1B61E41B"), ComVisible(true)]
    public enum SdkDepthUnits
    {
        /// <summary>
        /// Depth units are centimeters (cm).
        /// </summary>
        Centimeters,

        /// <summary>
        /// Depth units are inches (in).
        /// </summary>
        Inches
    }
}
