/*
 * Resolves the localized column captions for the case list report into one object, which
 * CaseListReport registers as a single-element "Strings" data source.
 */
using ObroRo.CodeStat.Reports.Localization.Abstract;
using ObroRo.CodeStat.Reports.Resources;

namespace ObroRo.CodeStat.Reports.Localization
{
    internal class CaseListStrings : ICaseListStrings
    {
        /// <summary>
        /// The report binds fields by property name, so renaming a property here also means
        /// changing the CaseList template. Each value is read once, at construction.
        /// </summary>
        public CaseListStrings()
        {
            PatientNameLabel = LocalizableStrings.PatientName;
            PatientIdLabel = LocalizableStrings.PatientId;
            IncidentIdLabel = LocalizableStrings.IncidentId;
            CaseStartLabel = LocalizableStrings.CaseStart;
            DeviceTypeLabel = LocalizableStrings.DeviceType;
            DeviceIdLabel = LocalizableStrings.DeviceId;
            StatusLabel = LocalizableStrings.Status;
            NotesLabel = LocalizableStrings.Notes;
        }

        public string PatientNameLabel { get; private set; }
        public string PatientIdLabel { get; private set; }
        public string IncidentIdLabel { get; private set; }
        public string CaseStartLabel { get; private set; }
        public string DeviceTypeLabel { get; private set; }
        public string DeviceIdLabel { get; private set; }
        public string StatusLabel { get; private set; }
        public string NotesLabel { get; private set; }
    }
}
