using System;
using System.Runtime.InteropServices;


namespace ObroRo.SDK.Types
{
    /// <summary>
    /// <para>Enumeration IConnectionTimeout is hosted by ActiveX control belonging to the External.NET control</para>
    /// assembly. It is implemented by the CodeStatDataModel native assembly.
    /// <para><see cref="ObroRo.SDK.Types.SdkConnectionTimeout"/></para>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [Guid("9EA6BA11-8A89-4244-9BF2-043A854C424A"), ComVisible(true)]
    public enum SdkConnectionTimeout
    {
        /// <summary>
        /// Timeout value not yet specified.
        /// </summary>
        Unknown,

        /// <summary>
        /// Standard timeout value.
        /// </summary>
        Standard,

        /// <summary>
        /// Extended (double) timeout value.
        /// </summary>
        Extended
    }
}
