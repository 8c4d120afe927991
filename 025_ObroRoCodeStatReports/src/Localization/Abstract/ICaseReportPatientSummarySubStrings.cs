/*
 * Labels for the patient summary section of a case report, grouped under name, personal info and
 * address info headings. CaptionLabel is inherited from ICaseReportStringsBase, so every section
 * of this kind has a title.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    internal interface ICaseReportPatientSummarySubStrings : ICaseReportStringsBase
    {
        string NameLabel { get; }
        string FirstNameLabel { get; }
        string LastNameLabel { get; }
        string MiddleNameLabel { get; }
        string PersonalInfoLabel { get; }
        string AgeAtIncidentLabel { get; }
        string DateOfBirthLabel { get; }
        string SexLabel { get; }
        string SSIDLabel { get; }
        string AddressInfoLabel { get; }
        string Address1stLabel { get; }
        string Address2ndLabel { get; }
        string PhoneLabel { get; }

    }
}
