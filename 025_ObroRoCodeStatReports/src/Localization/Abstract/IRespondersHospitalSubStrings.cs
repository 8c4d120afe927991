/*
 * Hospital responder labels: the common responder fields plus a team-arrival label.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    internal interface IRespondersHospitalSubStrings : IRespondersSubStringsCommon, ICaseReportStringsBase
    {
        string TeamArrivalLabel { get; }
    }
}
