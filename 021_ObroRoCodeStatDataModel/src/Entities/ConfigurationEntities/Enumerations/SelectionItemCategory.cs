using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations
{
    /// <summary>
    /// Available selection item categories of built-in selection lists
    /// </summary>
    [Guid("ECF61B0A-A35B-43F1-983A-70F97B98EEFB")]
    [ComVisible(true)]
    public enum SelectionItemCategory
    {
        /// <summary>
        /// Values run from 0 to 21 with no gaps. COM clients see these numbers, so members keep
        /// their values.
        /// </summary>
        None = 0,
        Race = 1,
        IncidentType = 2,
        IncidentLocationType = 3,
        IncidentGeographicCode = 4,
        LocationInsideFacility = 5,
        City = 6,
        StateOrProvince = 7,
        PostalCode = 8,
        Country = 9,
        CountyOrRegion = 10,
        ResponderType = 11,
        StatusAtDispatch = 12,
        TypeOfIntervention = 13,
        InitialRhythm = 14,
        ArrestWitnessedBy = 15,
        Vehicle = 16,
        UserAnnotation = 17,
        Destination = 18,
        ReasonCPRStopped = 19,
        ResponsibleForCPR = 20,
        EventData = 21,
        Site = 22,
        Organization = 23
    }
}
