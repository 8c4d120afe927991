using System;
using System.Runtime.InteropServices;


namespace ObroRo.SDK.Types
{
    /// <summary>
    /// hosted by ActiveX control belonging to the External.NET control
    /// <para>assembly. It is implemented by the CodeStatViewControl native assembly.</para>
    /// <see cref="ObroRo.SDK.Types.SdkCPRAlgorithmResult"/>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [Guid("C315556E-C749-4E54-BFAF-659D2693984A"), ComVisible(true)]
    public enum SdkCPRAlgorithmResult
    {

        /// <summary>
        /// Measurement data was sufficient and processing of depth and rate results was successful.
        /// </summary>
        Succeeded,

        /// <summary>
        /// CPR measurement data was not processed because TrueCPR was not attached properly.
        /// </summary>
        NotProcessedWithCVDAC,

        /// <summary>
        /// An error occurred that made processing of CPR depth and rate results impossible.
        /// </summary>
        UnexpectedCVDACError,

        /// <summary>
        /// An unexpected error occurred in internal data storage within LIFEPAK 15 that caused data loss or data type incompatibility.
        /// </summary>
        UnexpectedSACError,

        /// <summary>
        /// CPR measurement data was not processed because TrueCPR is not compatible with this device.
        /// </summary>
        UnsupportedDevice,

        /// <summary>
        /// No compression impedance data, and CO2 status is not "Show" or "Write".
        /// </summary>
        InadequateImpedanceAndCO2
    }
}
