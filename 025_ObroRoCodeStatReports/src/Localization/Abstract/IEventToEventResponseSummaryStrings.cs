/*
 * Public column texts for an event-to-event response summary: count, minimum, maximum, median and
 * ninetieth statistics, plus difference and incomplete-data texts.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    public interface IEventToEventResponseSummaryStrings
    {
        string Description { get; }
        string ResponderType { get; }
        string Number { get; }
        string Min { get; }
        string Max { get; }
        string Median { get; }
        string Ninetieth { get; }
        string Difference { get; }
        string IncompleteData { get; }
    }
}
