/*
 * Collects the localized captions for the incomplete myocardial-infarction cases sub-report into
 * one object. CardiacMIReport wraps a single instance in an array and registers it as the
 * "Strings" data source, so the template reads each label as a field.
 */
using ObroRo.CodeStat.Reports.Localization.Abstract;
using ObroRo.CodeStat.Reports.Resources;

namespace ObroRo.CodeStat.Reports.Localization
{
    internal class CardiacMIIncompleteSubStrings : ICardiacMIIncompleteSubStrings
    {
        /// <summary>
        /// Each label is read from the resources once, when the object is built. The private
        /// setters keep the values fixed for the life of the instance.
        /// </summary>
        public CardiacMIIncompleteSubStrings()
        {
            PatientIdLabel = LocalizableStrings.PatientId;
            IncidentIdLabel = LocalizableStrings.IncidentId;
            LegendLabel = LocalizableStrings.CardiacMIIncompleteLegend;
            CaptionLabel = LocalizableStrings.CasesWithIncompleteData;
            STElevationLabel = LocalizableStrings.STElevationLabel;
            AdmittedLabel = LocalizableStrings.Admitted;
            EffortsCeasedLabel = LocalizableStrings.EffortsCeased;
            ConfirmedMILabel =LocalizableStrings.ConfirmedMILabel;
            InterventionLabel = LocalizableStrings.InterventionLabel;
        }

        public string PatientIdLabel { get; private set; }
        public string IncidentIdLabel { get; private set; }
        public string LegendLabel { get; private set; }
        public string CaptionLabel { get; private set; }
        public string STElevationLabel { get; private set; }
        public string AdmittedLabel { get; private set; }
        public string EffortsCeasedLabel { get; private set; }
        public string ConfirmedMILabel { get; private set; }
        public string InterventionLabel { get; private set; }
    }
}
