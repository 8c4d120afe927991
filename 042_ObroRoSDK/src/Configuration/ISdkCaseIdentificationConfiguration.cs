using System;
using System.Runtime.InteropServices;
using ObroRo.SDK.Types;
using ObroRo;

namespace ObroRo.SDK.Configuration
{
    /// <summary>
    /// <para>Interface ISdkCaseIdentificationConfiguration is hosted by ActiveX control belonging to the External.NET control</para>
    /// assembly. It is implemented by the CodeStatDataModel native assembly.
    /// <seealso cref="ObroRo.SDK.Configuration.SdkCaseIdentificationConfiguration"/>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComVisible(true), Guid("A6CF60F9-F2C1-4B53-BD60-E86F32CE525B")]
    public interface ISdkCaseIdentificationConfiguration : ICaseIdentificationConfiguration
    {
        #region Properties

        /// <summary>
        /// The only addition to the inherited template and AdjustTime members.
        /// ISdkConfiguration.CaseIdentificationConfiguration returns this interface, not the base
        /// interface.
        /// </summary>
        bool UseDefaults { get; set;}
        #endregion
    }
}
