/*
 * Public column texts for a per-incident event-to-event response table. Unlike most of the string
 * interfaces in this namespace, its member names carry no Label suffix.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    public interface IEventToEventPerIncidentResponseStrings
    {
        string Description { get; }
        string IncidentId { get; }
        string IncidentDate { get; }
        string ResponderType { get; }
        string VehicleId { get; }
        string ActualResponseInterval { get; }
        string Difference { get; }                
    }
}
