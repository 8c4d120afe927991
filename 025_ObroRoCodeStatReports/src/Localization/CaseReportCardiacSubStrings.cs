/*
 * Holds the localized captions for the cardiac section of a case report, covering the collapse and
 * arrest details, the myocard infarction details and the intervention date and time. Each label is
 * copied from LocalizableStrings once, in the constructor, and exposed read-only through the
 * ICaseReportCardiacSubStrings properties.
 */
using ObroRo.CodeStat.Reports.Localization.Abstract;
using ObroRo.CodeStat.Reports.Resources;

namespace ObroRo.CodeStat.Reports.Localization
{
    internal class CaseReportCardiacSubStrings : CaseReportStringsBase, ICaseReportCardiacSubStrings
    {
        /// <summary>
        /// The base section caption and CardiacInfoLabel both receive the same
        /// LocalizableStrings.Cardiac value. The lookups run here and the setters are private, so
        /// an instance keeps the strings that were current when it was created. A new instance is
        /// needed to pick up different resource values.
        /// </summary>
        public CaseReportCardiacSubStrings() : base(LocalizableStrings.Cardiac)
        {
            CardiacInfoLabel = LocalizableStrings.Cardiac;
            DateOfCollapseLabel = LocalizableStrings.DateOfCollapseLabel;
            TimeOfCollapseLabel = LocalizableStrings.TimeOfCollapseLabel;
            ConfirmedArrestLabel = LocalizableStrings.ConfirmedArrestLabel;
            ResuscitationAttemptedLabel = LocalizableStrings.ResuscitationAttemptedLabel;
            EtiologyLabel = LocalizableStrings.Etiology;
            // ByStanderCPRLabel is filled from the BystanderCPR resource, and the two names differ
            // in casing, so renaming one does not rename the other.
            ByStanderCPRLabel = LocalizableStrings.BystanderCPR;
            AnyRoscLabel = LocalizableStrings.AnyROSC;
            MyocardInfarctionInfoLabel = LocalizableStrings.MyocardInfarctionInfoLabel;
            DateOfOnsetLabel = LocalizableStrings.DateOfOnsetLabel;
            TimeOfOnsetLabel = LocalizableStrings.TimeOfOnsetLabel;
            TreatedAsMILabel = LocalizableStrings.TreatedAsMILabel;
            STElevationLabel = LocalizableStrings.STElevationLabel;
            ConfirmedMILabel = LocalizableStrings.ConfirmedMILabel;
            DateOfInterventionLabel = LocalizableStrings.DateOfInterventionLabel;
            TimeOfInterventionLabel = LocalizableStrings.TimeOfInterventionLabel;
        }

        public string CardiacInfoLabel { get; private set; }

        public string DateOfCollapseLabel { get; private set; }

        public string TimeOfCollapseLabel { get; private set; }

        public string ConfirmedArrestLabel { get; private set; }

        public string ResuscitationAttemptedLabel { get; private set; }


        public string EtiologyLabel { get; private set; }

        public string ByStanderCPRLabel { get; private set; }

        public string AnyRoscLabel { get; private set; }

        public string MyocardInfarctionInfoLabel { get; private set; }

        public string DateOfOnsetLabel { get; private set; }

        public string TimeOfOnsetLabel { get; private set; }

        public string TreatedAsMILabel { get; private set; }

        public string STElevationLabel { get; private set; }

        public string ConfirmedMILabel { get; private set; }

        public string DateOfInterventionLabel { get; private set; }

        public string TimeOfInterventionLabel { get; private set; }
    }
}
