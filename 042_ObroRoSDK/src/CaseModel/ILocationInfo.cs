using System;
using System.Runtime.InteropServices;
using ObroRo.SDK.Types;


namespace ObroRo.SDK.CaseModel
{
    /// <summary>
    /// <para>Interface ILocationInfo is hosted by ActiveX control belonging to the External.NET control assembly.</para>
    /// It is implemented by the CodeStatDataModel native assembly.
    /// <seealso cref="ObroRo.SDK.CaseModel.LocationInfo"/>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComVisible(true), Guid("D6C684D5-9678-419A-A46A-28383BD7B29E")]
    public interface ILocationInfo : ISdkEntity
    {
        #region Properties

        /// <summary>
        /// :self-link:`Time associated with the location. <csloci.TransmissionTime>`
        /// </summary>
        SdkComNullableDateTime TransmissionTime { get; }

        /// <summary>
        /// :self-link:`Identifies the device (this device's ESU Bluetooth MAC Address) to which this location applies. <csloci.MACAddress>`
        /// </summary>
        string MACAddress { get; }	

        /// <summary>
        /// :self-link:`Location description. <csloci.Description>`
        /// </summary>
        string Description { get; }	

        /// <summary>
        /// :type:`Type of location. <csloci.Type>`
        /// </summary>
        SdkLocationType Type { get; }		

        /// <summary>
        /// :self-link:`Reflects the presence of information in this location record. <csloci.IsFilled>`
        /// </summary>
        bool IsFilled { get; }	
        #endregion
    }
}
