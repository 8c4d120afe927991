using System.Runtime.InteropServices;

namespace ObroRo.SDK.CaseModel
{
    /// <summary>
    /// <para>Interface IIncident is hosted by ActiveX control belonging to the External.NET control assembly.</para>
    /// It is implemented by the CodeStatDataModel native assembly.
    /// <seealso cref="ObroRo.SDK.CaseModel.Incident"/>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComVisible(true), Guid("2244D9FD-8AE3-455D-9120-E1E2D0148D2D")]
    public interface IIncident : ISdkEntity
    {
        #region Properties

        /// <summary>
        /// :self-link:`Unique identifier for the incident. <cscoincident.Id>`
        /// </summary>
        string IncidentId { get; set;}

        /// <summary>
        /// :self-link:`Last 3 digits of incident number. <cscoincident.IncidentGeographicCode>`
        /// </summary>
        string IncidentGeographicCode { get; }	

        /// <summary>
        /// :self-link:`Incident/Case Number created by dispatchers or field personnel (applies to LIFEPAK 20e AED only). <cscoincident.IncidentType>`
        /// </summary>
        string IncidentType { get; }

        /// <summary>
        /// :self-link:`Type of the incident location, e.g. "Home", "Facility", "Other" . <cscoincident.LocationType>`
        /// </summary>
        string IncidentLocationType { get; }	

        /// <summary>
        /// :self-link:`Incident location name. <cscoincident.LocationName>`
        /// </summary>
        string IncidentLocationName { get; }			

        /// <summary>
        /// :self-link:`Location Inside Facility (applies to LIFEPAK 20e AED only). <cscoincident.LocationInsideFacility>`
        /// </summary>
        string LocationInsideFacility { get; }

        /// <summary>
        /// :self-link:`List of events for the incident. <cscoincident.IncidentEvents>`
        /// </summary>
        IIncidentEventList IncidentEvents { get; }
        #endregion
    }
}
