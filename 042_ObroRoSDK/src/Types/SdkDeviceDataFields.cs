using System;
using System.Runtime.InteropServices;


namespace ObroRo.SDK.Types
{
    /// <summary>
    /// <para>Enumeration SdkDeviceDataFields is hosted by ActiveX control belonging to the External.NET control assembly.</para>
    /// <para>It is implemented by the CodeStatDataModel native assembly.</para>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [Guid("A3DCBA8F-8B64-40D6-9B21-C15E15B93D57"), ComVisible(true), Flags]
    public enum SdkDeviceDataFields
    {
        /// <summary>
        /// Values are flags and combine with OR; for example, PatientFirstName | PatientLastName =
        /// 12. None (0) selects no field, and the value 1 is unassigned.
        /// </summary>
        None = 0,

        PatientAge = 2,
        PatientFirstName = 4,
        PatientLastName = 8,
        PatientLocation = 16,
        PatientId = 32,
        PatientSex = 64,
        IncidentId = 128
    }
}
