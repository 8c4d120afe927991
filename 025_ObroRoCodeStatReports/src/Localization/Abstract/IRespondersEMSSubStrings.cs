/*
 * EMS responder labels: the common responder fields plus scene and patient arrival labels.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    internal interface IRespondersEMSSubStrings : IRespondersSubStringsCommon, ICaseReportStringsBase
    {
        string ArriveSceneLabel { get; }
        string ArrivePatientLabel { get; }
    }
}
