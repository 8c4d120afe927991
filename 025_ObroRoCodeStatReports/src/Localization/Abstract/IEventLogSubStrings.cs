/*
 * Column labels for an event log subreport: elapsed and real time, description, device, a set of
 * measurement columns, notes and provider. It does not extend ICaseReportStringsBase, so it has no
 * inherited CaptionLabel.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    internal interface IEventLogSubStrings
    {
        string ElapsedTimeLabel { get; }
        string RealTimeLabel { get; }
        string DescriptionLabel { get; }
        string DeviceIdLabel { get; }
        string DeviceTypeLabel { get; }
        string HeartRateLabel { get; }
        string SpO2Label { get; }
        string SpMetLabel { get; }
        string SpCOLabel { get; }
        string EtCO2Label { get; }
        string NIBPLabel { get; }
        string P1Label { get; }
        string P2Label { get; }
        string T1Label { get; }
        string T2Label { get; }
        string NotesLabel { get; }
        string ProviderLabel { get; }
    }
}
