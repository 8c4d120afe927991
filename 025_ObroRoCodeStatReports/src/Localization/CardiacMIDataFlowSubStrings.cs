/*
 * Builds the labels for the cardiac myocardial infarction data-flow subreport, covering case
 * counts, the ST-elevation split, admission, etiology, intervention and outcome stages. Unlike the
 * other strings classes, its constructor takes the report data and uses its STElevation setting to
 * decide which ST-elevation text goes into which label. Every other label is a fixed copy from
 * LocalizableStrings. One instance serves all three interfaces it implements, so admit and outcome
 * consumers read the same values.
 */
using ObroRo.CodeStat.Reports.Resources;
using ObroRo.CodeStat.Reports.Localization.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.CodeStat.Reports.Localization
{
    internal class CardiacMIDataFlowSubStrings : ICardiacMIDataFlowSubStrings, IAdmitDataFlowStrings, IOutcomeDataFlowStrings
    {
        /// <summary>
        /// reportData must not be null, since its STElevation property is read during construction;
        /// nothing else from it is kept.
        /// </summary>
        public CardiacMIDataFlowSubStrings(ICardiacMyocardialInfarctionReportData reportData)
        {
#pragma warning disable CSE0002 // Use readonly auto-implemented properties
            PopulationServedLabel = LocalizableStrings.PopulationServed;
            NumberOfMICasesLabel = LocalizableStrings.NumberOfMICasesLabel;
            IncompleteDataLabel = LocalizableStrings.IncompleteData;
            TreatedAsMILabel = LocalizableStrings.TreatedAsMILabel;

            // When STElevation equals Yes, each label gets its matching text. For any other value
            // the two texts are swapped, so STElevationLabel shows the no-elevation text and
            // NoSTElevationLabel shows the elevation text.
            if (reportData.STElevation == CardiacSTElevation.Yes)
            {
                STElevationLabel = LocalizableStrings.STElevationLabel;
                NoSTElevationLabel = LocalizableStrings.NoSTElevationLabel;
            }
            else
            {
                STElevationLabel = LocalizableStrings.NoSTElevationLabel;
                NoSTElevationLabel = LocalizableStrings.STElevationLabel;
            }

            NotAdmittedLabel = LocalizableStrings.NotAdmittedLabel;
            AdmittedLabel = LocalizableStrings.Admitted;
            OtherCardiacEtiologyLabel = LocalizableStrings.OtherCardiacEtiologyLabel;
            ConfirmedMILabel = LocalizableStrings.ConfirmedMILabel;
            // NonCardiacEtiology, NoIntervention and AliveAtOneYear are named without the Label
            // suffix, so code reading them must use these exact names.
            NonCardiacEtiology = LocalizableStrings.NonCaridacEtiology;
            NoIntervention = LocalizableStrings.NoInterventionLabel;
            OtherInterventionLabel = LocalizableStrings.OtherInterventionLabel;
            ExpiredInFieldLabel = LocalizableStrings.ExpiredInField;
            ExpiredInEDLabel = LocalizableStrings.ExpiredInED;
            NotTransportedLabel = LocalizableStrings.NotTransported;
            ExpiredInHospitalLabel = LocalizableStrings.ExpiredInHospital;
            DischargeAliveLabel = LocalizableStrings.DischargedAlive;
            ExpiredWithinOneYearLabel = LocalizableStrings.ExpiredWithinOneYear;
            AliveAtOneYear = LocalizableStrings.AliveOneYear;
            TransportedToICULabel = LocalizableStrings.TransportedToICU;
#pragma warning restore CSE0002 // Use readonly auto-implemented properties
        }

        public string PopulationServedLabel { get; private set; }

        public string NumberOfMICasesLabel { get; private set; }

        public string IncompleteDataLabel { get; private set; }

        public string TreatedAsMILabel { get; private set; }

        /// <summary>
        /// Holds whichever ST-elevation text the constructor chose from the report data, which is
        /// not always the elevation text.
        /// </summary>
        public string STElevationLabel { get; private set; }

        public string NoSTElevationLabel { get; private set; }

        public string AdmittedLabel { get; private set; }

        public string OtherCardiacEtiologyLabel { get; private set; }

        public string ConfirmedMILabel { get; private set; }

        public string NonCardiacEtiology { get; private set; }

        public string NoIntervention { get; private set; }

        public string OtherInterventionLabel { get; private set; }

        public string ExpiredInFieldLabel { get; private set; }

        public string ExpiredInEDLabel { get; private set; }

        public string NotTransportedLabel { get; private set; }

        public string NotAdmittedLabel { get; private set; }

        public string ExpiredInHospitalLabel { get; private set; }

        public string DischargeAliveLabel { get; private set; }

        public string ExpiredWithinOneYearLabel { get; private set; }

        public string AliveAtOneYear { get; private set; }

        public string TransportedToICULabel { get; private set; }
    }
}
