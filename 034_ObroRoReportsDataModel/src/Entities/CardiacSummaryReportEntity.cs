/*
 * Builds the fixed display values for a cardiac summary report from one cardiac entity, with all
 * the work done in the constructor. Three event timestamps (collapse, symptom onset and
 * intervention) are found in the parent case's events, and each is split into separate date and
 * time strings. Most flag-like values become localized text through ToLocalizedString, while a few
 * string fields are copied unchanged. Three data-entry fields also take a configured label and a
 * visibility flag from the repository session's configuration accessor.
 */
using ObroRo.CodeStat.Presentation.Converters;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.Extensions;
using ObroRo.ReportsDataModel.Resources;
using System;
using ObroRo.CodeStatDataModel.Entities.Enumerations;

namespace ObroRo.ReportsDataModel.Entities
{
    /// <summary>
    /// Implementation of <see cref="ICardiacSummaryReportEntity"/>.
    /// </summary>
    internal class CardiacSummaryReportEntity : ICardiacSummaryReportEntity
    {
        internal CardiacSummaryReportEntity(ICardiacEntity cardiacEntity)
        {
            // The single lookup result goes to both converters, so the date and time strings of
            // one event always describe the same instant; the same pattern repeats for symptom
            // onset and intervention below.
            var dateTime = cardiacEntity.ParentCase.Events.GetEventDateTime(EventType.CS_COLLAPSE);
            DateOfCollapse = CSDateTimeToDateStringConverter.Convert(dateTime);
            TimeOfCollapse = CSDateTimeToTimeStringConverter.Convert(dateTime);

            // Confirmed arrest, resuscitation, etiology, bystander CPR, ROSC, possible MI, ST
            // elevation and confirmed MI go through ToLocalizedString, so the report holds display
            // text rather than the raw values.
            IsConfirmedArrest = cardiacEntity.ConfirmedArrest.ToLocalizedString();

            IsResuscitationAttempted = cardiacEntity.ResuscitationAttempted.ToLocalizedString();

            Etiology = cardiacEntity.EtiologyFlag.ToLocalizedString();

            // ArrestWitnessedBy, InitialRhythm and TypeOfIntervention are already strings and are
            // copied without localization.
            ArrestWitnessedBy = cardiacEntity.ArrestWitnessedBy;

            InitialRhythm = cardiacEntity.InitialRhythm;

            IsBystanderCPR = cardiacEntity.BystanderCPR.ToLocalizedString();

            IsROSC = cardiacEntity.ROSC.ToLocalizedString();

            var dateTimeOnset = cardiacEntity.ParentCase.Events.GetEventDateTime(EventType.CS_SYMPTOM_ONSET);
            DateOnsetSymptoms = CSDateTimeToDateStringConverter.Convert(dateTimeOnset);
            TimeOnsetSymptoms = CSDateTimeToTimeStringConverter.Convert(dateTimeOnset);

            IsPossibleMI = cardiacEntity.PossibleMI.ToLocalizedString();

            STElevation = cardiacEntity.STElevation.ToLocalizedString();

            IsConfirmedMI = cardiacEntity.ConfirmedMI.ToLocalizedString();

            Intervention = cardiacEntity.TypeOfIntervention;

            var dateTimeInterven = cardiacEntity.ParentCase.Events.GetEventDateTime(EventType.CS_INTERVENTIONS);
            DateOfIntervention = CSDateTimeToDateStringConverter.Convert(dateTimeInterven);
            TimeOfIntervention = CSDateTimeToTimeStringConverter.Convert(dateTimeInterven);

            // Each predefined field definition gives a label and a hidden flag, and the flag is
            // stored inverted, so IsInitialRhythmVisible is true exactly when the field is not
            // hidden. Only these three fields get a label and visibility here; every other value
            // is always reported.
            var initialRhythm = cardiacEntity.RepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.InitialRhythm);
            InitialRhythmLabel = initialRhythm.Label;
            IsInitialRhythmVisible = !initialRhythm.IsHidden;

            var intervention = cardiacEntity.RepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.TypeOfIntervention);
            InterventionLabel = intervention.Label;
            IsInterventionVisible = !intervention.IsHidden;

            var witness = cardiacEntity.RepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.ArrestWitnessedBy);
            ArrestWitnessedLabel = witness.Label;
            IsArrestWitnessedByVisible = !witness.IsHidden;
        }

        #region ICardiacSummaryReportEntity Members
        /// <summary>
        /// Every property has a private setter and is assigned once in the constructor, so an
        /// instance does not change after it is built.
        /// </summary>
        public string DateOfCollapse { get; private set; }

        public string TimeOfCollapse { get; private set; }

        public string IsConfirmedArrest { get; private set; }

        public string IsResuscitationAttempted { get; private set; }

        public string Etiology { get; private set; }

        public string ArrestWitnessedBy { get; private set; }

        public string InitialRhythm { get; private set; }

        public string IsBystanderCPR { get; private set; }

        public string IsROSC { get; private set; }

        public string DateOnsetSymptoms { get; private set; }

        public string TimeOnsetSymptoms { get; private set; }

        public string IsPossibleMI { get; private set; }

        public string STElevation { get; private set; }

        public string IsConfirmedMI { get; private set; }

        public string Intervention { get; private set; }

        public bool IsInitialRhythmVisible { get; private set; }

        public bool IsInterventionVisible { get; private set; }

        public string InitialRhythmLabel { get; private set; }

        public string InterventionLabel { get; private set; }

        public bool IsArrestWitnessedByVisible { get; private set; }

        public string ArrestWitnessedLabel { get; private set; }

        public string DateOfIntervention { get; private set; }

        public string TimeOfIntervention { get; private set; }
        #endregion
    }
}
