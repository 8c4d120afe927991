/*
 * Admission and transport outcome labels. ICardiacArrestSubStrings and
 * ICardiacMIDataFlowSubStrings both inherit these.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    internal interface IAdmitDataFlowStrings
    {
        string ExpiredInFieldLabel { get; }
        string ExpiredInEDLabel { get; }
        string NotTransportedLabel { get; }
        string TransportedToICULabel { get; }
        string AdmittedLabel { get; }
        string NotAdmittedLabel { get; }
    }
}
