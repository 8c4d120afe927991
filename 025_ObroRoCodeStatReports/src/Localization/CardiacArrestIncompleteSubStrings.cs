/*
 * Provides the captions for the subreport that lists cardiac arrest cases with incomplete data:
 * the subreport title, its legend, and one label for each data field, such as confirmed arrest,
 * etiology, initial rhythm and ROSC. All values are copied once from LocalizableStrings in the
 * internal constructor and exposed read-only through ICardiacArrestIncompleteSubStrings.
 */
using ObroRo.CodeStat.Reports.Resources;
using ObroRo.CodeStat.Reports.Localization.Abstract;

namespace ObroRo.CodeStat.Reports.Localization
{
    internal class CardiacArrestIncompleteSubStrings : ICardiacArrestIncompleteSubStrings
    {
        internal CardiacArrestIncompleteSubStrings()
        {
#pragma warning disable CSE0002 // Use readonly auto-implemented properties
            // The caption and legend belong to the subreport as a whole; the labels after them
            // head its per-case fields.
            SubreportCaptionLabel = LocalizableStrings.CasesWithIncompleteData;
            LegendLabel = LocalizableStrings.IncompleteLegend;
            PatientIdLabel = LocalizableStrings.PatientId;
            IncidentIdLabel = LocalizableStrings.IncidentId;
            ConfirmedArrestLabel = LocalizableStrings.ConfirmedArrest;
            ResuscitationAttemptedLabel = LocalizableStrings.ResuscitationsAttempted;
            CardiacEtiologyLabel = LocalizableStrings.CaridacEtiology;
            ArrestWitnessedLabel = LocalizableStrings.ArrestWitnessed;
            InitialRhythmLabel = LocalizableStrings.InitialRhythm;
            BystanderCPRLabel = LocalizableStrings.BystanderCPR;
            ROSCLabel = LocalizableStrings.ROSC;
#pragma warning restore CSE0002 // Use readonly auto-implemented properties
        }

        public string SubreportCaptionLabel { get; private set; }

        public string LegendLabel { get; private set; }

        public string PatientIdLabel { get; private set; }

        public string ConfirmedArrestLabel { get; private set; }

        public string ResuscitationAttemptedLabel { get; private set; }

        public string CardiacEtiologyLabel { get; private set; }

        public string ArrestWitnessedLabel { get; private set; }

        public string InitialRhythmLabel { get; private set; }

        public string BystanderCPRLabel { get; private set; }

        public string ROSCLabel { get; private set; }
        /// <summary>
        /// IncidentIdLabel is set from the same IncidentId resource that CPRSummaryIncidentsStrings
        /// uses for its IncidentIdHdrLabel.
        /// </summary>
        public string IncidentIdLabel { get; private set; }
    }
}
