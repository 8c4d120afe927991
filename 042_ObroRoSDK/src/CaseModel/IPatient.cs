using System;
using System.Runtime.InteropServices;
using ObroRo.SDK.Types;


namespace ObroRo.SDK.CaseModel
{
    /// <summary>
    /// <para>Interface IPatient is hosted by ActiveX control belonging to the External.NET control assembly.</para>
    /// <para>It is implemented by the CodeStatDataModel native assembly.</para>
    /// <seealso cref="ObroRo.SDK.CaseModel.Patient"/>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComVisible(true), Guid("69F59318-3334-4853-8B4B-1D9902B43B67")]
    public interface IPatient : ISdkEntity
    {
        #region Properties

        /// <summary>
        /// :self-link:`Unique identifier for the patient. <cscopatient.PatientId>`
        /// </summary>
        string PatientId { get; set; }

        /// <summary>
        /// :type:`Patient gender: 0 = unspecified, 1 = male, 2 = female. <cscopatient.Gender>`
        /// </summary>
        SdkPatientGender Gender { get; set;}	

        /// <summary>
        /// :self-link:`Patient race. <cscopatient.Race>`
        /// </summary>
        string Race { get; set;}			

        /// <summary>
        /// :self-link:`Patient Social Security Number. <cscopatient.NationalId>`
        /// </summary>
        string NationalId { get; set;}			

        /// <summary>
        /// :self-link:`Patient phone number. <cscopatient.PhoneNumber>`
        /// </summary>
        string PhoneNumber { get; set;}			

        /// <summary>
        /// :self-link:`Patient birth date. <cscopatient.BirthDate>`
        /// </summary>
        SdkComNullableDateTime BirthDate { get; }		

        /// <summary>
        /// :type:`Patient adjusted age. <cscopatient.AdjustedAge>`
        /// </summary>
        SdkPatientAge Age { get; }	

        /// <summary>
        /// :self-link:`Patient address. <cscopatient.Address>`
        /// </summary>
        IAddress Address { get; }		

        /// <summary>
        /// :self-link:`Patient full name. <cscopatient.Name>`
        /// </summary>
        IName Name { get; }
        #endregion
    }
}
