using System;
using System.Runtime.InteropServices;


namespace ObroRo.SDK.Types
{
    /// <summary>
    /// <para>Enumeration ICaseIdentificationTemplate is hosted by ActiveX control belonging to the External.NET control assembly.</para>
    /// <para>It is implemented by the CodeStatDataModel native assembly.</para>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [Guid("F6DA5171-B45C-4845-A4DF-ACD294C287AF"), ComVisible(true)]
    public enum SdkCaseIdentificationTemplate
    {
        /// <summary>
        /// No element
        /// </summary>
        None,

        /// <summary>
        /// The DeviceIdString element ({D}).
        /// </summary>
        DeviceId,
        
        /// <summary>
        /// The device model element ({M}).
        /// </summary>
        DeviceModel,
        
        /// <summary>
        /// The device power-on time element ({T}).
        /// </summary>
        DevicePowerOn,

        /// <summary>
        /// The device serial number element ({N}).
        /// </summary>
        DeviceSerialNumber,
        
        /// <summary>
        /// The device site number element ({L}).
        /// </summary>
        DeviceSiteNumber,
        
        /// <summary>
        /// The device patient record ID ({P}).
        /// </summary>
        DevicePatientRecordId,
       
        /// <summary>
        /// The patient ID element ({R}).
        /// </summary>
        PatientId,
        
        /// <summary>
        /// The incident ID element ({I}).
        /// </summary>
        IncidentId
    }
}
