/*
 * Holds the captions for the patient summary section of a case report. All of them are read from
 * the localized resources in the constructor and stay fixed afterwards, because every setter is
 * private. The base class receives the patient caption, and this class adds one caption per
 * patient field: name parts, personal details, address lines and phone.
 */
using ObroRo.CodeStat.Reports.Localization.Abstract;
using ObroRo.CodeStat.Reports.Resources;

namespace ObroRo.CodeStat.Reports.Localization
{
    internal class CaseReportPatientSummarySubStrings : CaseReportStringsBase,
                                                        ICaseReportPatientSummarySubStrings
    {
        /// <summary>
        /// Resources are read at construction, so an instance keeps the culture that was active
        /// when it was created.
        /// </summary>
        public CaseReportPatientSummarySubStrings()
            : base(LocalizableStrings.PatientLabel)
        {
            NameLabel = LocalizableStrings.NameLabel;
            FirstNameLabel = LocalizableStrings.FirstNameLabel;
            LastNameLabel = LocalizableStrings.LastNameLabel;
            MiddleNameLabel = LocalizableStrings.MiddleNameLabel;
            PersonalInfoLabel = LocalizableStrings.PersonalInfoLabel;
            // The property and resource names differ here and for SexLabel below, so renaming
            // either side must keep this mapping.
            AgeAtIncidentLabel = LocalizableStrings.AgeAtIncientLabel;
            DateOfBirthLabel = LocalizableStrings.DateOfBirthLabel;
            SexLabel = LocalizableStrings.Sex;
            SSIDLabel = LocalizableStrings.SSIDLabel;
            AddressInfoLabel = LocalizableStrings.AddressInfoLabel;
            Address1stLabel = LocalizableStrings.Address1stLabel;
            Address2ndLabel = LocalizableStrings.Address2ndLabel;
            PhoneLabel = LocalizableStrings.PhoneLabel;
        }

        public string NameLabel { get; private set; }
        public string FirstNameLabel { get; private set; }
        public string LastNameLabel { get; private set; }
        public string MiddleNameLabel { get; private set; }
        public string PersonalInfoLabel { get; private set; }
        public string AgeAtIncidentLabel { get; private set; }
        public string DateOfBirthLabel { get; private set; }
        public string SexLabel { get; private set; }
        public string SSIDLabel { get; private set; }
        public string AddressInfoLabel { get; private set; }
        public string Address1stLabel { get; private set; }
        public string Address2ndLabel { get; private set; }
        public string PhoneLabel { get; private set; }
    }
}
