using System;
using System.Runtime.InteropServices;

namespace ObroRo.SDK.Types
{
    /// <summary>
    /// <para>Enumeration IBpUnits is hosted by ActiveX control belonging to the External.NET control</para>
    /// <para>assembly. It is implemented by the CodeStatViewControl native assembly.</para>
    /// <para><see cref="ObroRo.SDK.Types.SdkBpUnits"/></para>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [Guid("2B1A9855-6E9A-4248-BFCB-5DF60F242DF3"), ComVisible(true)]
    public enum SdkBpUnits
    {
        /// <summary>
        /// Measurement units for blood pressure values in mmHG where pressure is expressed in millimeters of mercury.
        /// </summary>
        mmHG_PRES,
        
        /// <summary>
        /// Measurement units for blood pressure values in kPA where pressure is expressed in kilo pascals.
        /// </summary>
        kPA_PRES
    }
}
