/*
 * Supplies the localized label texts for the cardiac arrest summary. The object exposes them
 * through three interfaces: the summary strings, the outcome data-flow strings and the admit
 * data-flow strings. Nearly every label is copied straight from the resource strings. Two labels
 * depend on the constructor arguments. The initial-rhythm label appends the localized name of the
 * chosen rhythm type. The bystander-CPR pair is ordered by the chosen bystander setting.
 */
using LC = ObroRo.CodeStat.Reports.Resources.LocalizableStrings;
using ObroRo.ReportsDataModel.Enumerations;
using ObroRo.CodeStat.Reports.Localization.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;

namespace ObroRo.CodeStat.Reports.Localization
{
    internal class CardiacArrestSubStrings : ICardiacArrestSubStrings, IOutcomeDataFlowStrings,IAdmitDataFlowStrings
    {
        /// <summary>
        /// Both arguments are read only during construction. Nothing is recomputed later, so a
        /// different rhythm or bystander setting needs a new instance.
        /// </summary>
        internal CardiacArrestSubStrings(InitialRhythmType initialRhythmType, CardiacBystanderCPR bystanderCpr)
        {

            PopulationServedLabel = LC.PopulationServed;
            ConfirmedCardiacArrestsLabel = LC.ConfirmedCardiacArrests;
            ResuscitationsAttemptedLabel = LC.ResuscitationsAttempted;
            ResuscitationsNotAttemptedLabel = LC.ResuscitationsNotAttempted;
            NonCaridacEtiologyLabel = LC.NonCaridacEtiology;
            CaridacEtiologyLabel = LC.CaridacEtiology;
            ArrestNotWitnessedLabel = LC.ArrestNotWitnessed;
            ArrestWitnessedBystanderLabel = LC.ArrestWitnessedBystander;
            ArrestWitnessedEMSLabel = LC.ArrestWitnessedEMS;

            // The label is the resource text and the rhythm's localized name joined by one space,
            // in the form "{InitialRhythm} {rhythm name}".
            InitialRhythmLabel = string.Format("{0} {1}", LC.InitialRhythm, initialRhythmType.ToLocalizedString());
            OtherInitialRhythmLabel = LC.OtherInitialRhythm;

            // When bystanderCpr is Yes, each label holds the text its name says. For any other
            // value the two texts are swapped, so BystanderCPRLabel holds the "no bystander CPR"
            // text and NoBystanderCPRLabel holds the "bystander CPR" text.
            if (bystanderCpr == CardiacBystanderCPR.Yes)
            {
                NoBystanderCPRLabel = LC.NoBystanderCPR;
                BystanderCPRLabel = LC.BystanderCPR;
            }
            else
            {
                NoBystanderCPRLabel = LC.BystanderCPR;
                BystanderCPRLabel = LC.NoBystanderCPR;
            }

            NeverAchivedROSCLabel = LC.NeverAchievedROSC;
            AnyROSCLabel = LC.AnyROSC;
            EffortsCeasedLabel = LC.EffortsCeased;
            ExpiredInFieldLabel = LC.ExpiredInField;
            ExpiredInEDLabel = LC.ExpiredInED;
            NotTransportedLabel = LC.NotTransported;
            AdmittedLabel = LC.Admitted;
            ExpiredInHospitalLabel = LC.ExpiredInHospital;
            DischargeAliveLabel = LC.DischargedAlive;
            ExpiredWithinOneYearLabel = LC.ExpiredWithinOneYear;
            // This property has no Label suffix in its name, but like the others it holds a
            // localized label text, not a count.
            AliveAtOneYear = LC.AliveOneYear;
            NumberOfCardiacArrestsLabel = LC.NumberOfCardiacArrests;
            IncompleteDataLabel = LC.IncompleteData;
            NotAdmittedLabel = LC.NotAdmittedLabel;
            TransportedToICULabel = LC.TransportedToICU;
        }
        public string PopulationServedLabel { get; private set; }

        public string ConfirmedCardiacArrestsLabel { get; private set; }

        public string ResuscitationsAttemptedLabel { get; private set; }

        public string ResuscitationsNotAttemptedLabel { get; private set; }

        public string NonCaridacEtiologyLabel { get; private set; }

        public string CaridacEtiologyLabel { get; private set; }

        public string ArrestNotWitnessedLabel { get; private set; }

        public string ArrestWitnessedBystanderLabel { get; private set; }

        public string ArrestWitnessedEMSLabel { get; private set; }

        public string InitialRhythmLabel { get; private set; }

        public string OtherInitialRhythmLabel { get; private set; }

        public string NoBystanderCPRLabel { get; private set; }

        public string BystanderCPRLabel { get; private set; }

        public string NeverAchivedROSCLabel { get; private set; }

        public string AnyROSCLabel { get; private set; }

        public string EffortsCeasedLabel { get; private set; }

        public string ExpiredInFieldLabel { get; private set; }

        public string ExpiredInEDLabel { get; private set; }

        public string NotTransportedLabel { get; private set; }

        public string AdmittedLabel { get; private set; }

        public string ExpiredInHospitalLabel { get; private set; }

        public string DischargeAliveLabel { get; private set; }

        public string ExpiredWithinOneYearLabel { get; private set; }

        public string AliveAtOneYear { get; private set; }

        public string NumberOfCardiacArrestsLabel { get; private set; }

        public string IncompleteDataLabel { get; private set; }

        public string NotAdmittedLabel { get; private set; }

        public string TransportedToICULabel { get; private set; }
    }
}
