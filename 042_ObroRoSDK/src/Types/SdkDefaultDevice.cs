using System;
using System.Runtime.InteropServices;

namespace ObroRo.SDK.Types
{
    /// <summary>
    /// <para>Enumeration IDefaultDevice is hosted by ActiveX control belonging to the External.NET control</para>
    /// assembly. It is implemented by the CodeStatDataModel native assembly.
    /// <para><see cref="ObroRo.SDK.Types.SdkDefaultDevice"/></para>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [Guid("03578C7E-D69C-4EE1-942B-E00FF894D185"), ComVisible(true)]
    public enum SdkDefaultDevice
    {
        /// <summary>
        /// Not trying to select any device.
        /// </summary>
        None,

        /// <summary>
        /// Try to select LIFEPAK 500
        /// </summary>
        LP500,

        /// <summary>
        /// Try to select LIFEPAK 12/15
        /// </summary>
        LP12_15,

        /// <summary>
        /// Try to select LIFEPAK CRP.
        /// </summary>
        LPCRP = 4,

        /// <summary>
        /// Try to select LIFEPAK 20.
        /// </summary>
        LP20,

        /// <summary>
        /// Try to select LIFEPAK 1000.
        /// </summary>
        LP1000,

        /// <summary>
        /// Try to select TrueCPR
        /// </summary>
        TrueCPR,

        /// <summary>
        /// Try to select LIFEPAK CR2.
        /// </summary>
        LPCR2
    }
}
