using System;
using System.Runtime.InteropServices;
using ObroRo.SDK.Types;
using ObroRo;

namespace ObroRo.SDK.Configuration
{
    /// <summary>
    /// <para>Interface ICaseIdentificationConfiguration is hosted by ActiveX control belonging to the External.NET control</para>
    /// <para>assembly. It is implemented by the CodeStatDataModel native assembly.</para>
    /// <seealso cref="ObroRo.SDK.Configuration.CaseIdentificationConfiguration"/>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComVisible(true), Guid("17DE1474-C271-4421-990D-37640AEFE35C")]
    public interface ICaseIdentificationConfiguration 
    {
        #region Methods

        /// <summary>
        /// :self-link:`Returns the string representation of the element in the template. <cscssicigettemplateelement>`
        /// </summary>
        /// <param name="caseIdentifierTemplate"></param>
        /// <returns></returns>
        string GetTemplateElement(SdkCaseIdentificationTemplate caseIdentifierTemplate);

        /// <summary>
        /// :self-link:`Returns a value that indicates whether the specified string is valid as a case identification
        /// template string. <cscssicitemplatestringisvalid>`
        /// </summary>
        /// <param name="templateString"></param>
        /// <returns></returns>
        bool IsTemplateValid ( string templateString );

        #endregion

        #region Properties

        /// <summary>
        /// :self-link:`Case identification template for patient ID. <cscssicipatientidtemplate>`
        /// </summary>
        string PatientIdTemplate { get; set;}

        /// <summary>
        /// :self-link:`Case identification template for incident ID. <cscssiciincidentidtemplate>`
        /// </summary>
        string IncidentIdTemplate { get; set;}

        /// <summary>
        /// :self-link:`true if the device time should be synchronized to the UTC time by the detected time delta.
        /// <cscssiciadjusttime>`
        /// </summary>
        bool AdjustTime { get; set;}
        #endregion
    }
}
