/*
 * Responder labels shared by the EMS and hospital variants, which both extend this interface.
 * Their caption comes from ICaseReportStringsBase.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    internal interface IRespondersSubStringsCommon : ICaseReportStringsBase
    {
        string ResponderLabel { get; }
        string ResponseVechicleIdLabel { get; }
        string ResponderTypeLabel { get; }
        string StatusAtDispatchLabel { get; }
        string DispatchTimeLabel { get; }
    }
}
