using System;
using System.Runtime.InteropServices;

namespace ObroRo.SDK.Types
{
    /// <summary>
    /// <para>Enumeration ICodeSummaryFilter is hosted by ActiveX control belonging to the External.NET control</para>
    /// <para>assembly. It is implemented by the CodeStatViewControl native assembly.</para>
    /// <para><see cref="ObroRo.SDK.Types.SdkCodeSummaryFilter"/></para>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [ComVisible(true), Guid("0822FA6F-7AB2-4F89-AFCE-4557299E2ED4")]
    public enum SdkCodeSummaryFilter
    {
        /// <summary>
        /// Default device-specific filter.
        /// </summary>
        DeviceDefault,

        /// <summary>
        /// Diagnostic filter
        /// </summary>
        Diagnostic,

        /// <summary>
        /// Modified diagnostic filter
        /// </summary>
        ModifiedDiagnostic,

        /// <summary>
        /// Frequency response filter #1
        /// </summary>
        FrequencyResponse1,

        /// <summary>
        /// Frequency response filter #2
        /// </summary>
        FrequencyResponse2
    }
}
