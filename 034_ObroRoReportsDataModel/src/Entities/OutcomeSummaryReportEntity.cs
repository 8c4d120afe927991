/*
 * Turns one outcome entity into display strings for an outcome summary report. Each survival and
 * neurological score field is converted to localized text, and the time-of-death event of the
 * parent case supplies separate date and time strings. All values are fixed at construction.
 */
using ObroRo.CodeStat.Presentation.Converters;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.Extensions;

namespace ObroRo.ReportsDataModel.Entities
{
    internal class OutcomeSummaryReportEntity : IOutcomeSummaryReportEntity
    {
        internal OutcomeSummaryReportEntity(IOutcomeEntity outcomeEntity)
        {
            AdmittedState = outcomeEntity.SurvivedToAdmission.ToLocalizedString();
            // EffortsCeased is not read from a field of its own; it is the ED survival value
            // rendered with the admission survival value passed as context.
            EffortsCeased = outcomeEntity.SurvivedToED.ToLocalizedString(outcomeEntity.SurvivedToAdmission);
            DischargeAllive = outcomeEntity.SurvivedToDischarge.ToLocalizedString();
            CPCOfDischarge = outcomeEntity.CPCAtDischarge.ToLocalizedString();
            OPCOfDischarge = outcomeEntity.OPCAtDischarge.ToLocalizedString();
            AlliveAtOneYear = outcomeEntity.SurvivedToOneYear.ToLocalizedString();

            // The same event time feeds both converters below, so the date and time strings always
            // describe one moment.
            var deathDate = outcomeEntity.ParentCase.Events.GetEventDateTime(EventType.TimeOfDeath);
            DeathDate = CSDateTimeToDateStringConverter.Convert(deathDate);
            DeathTime = CSDateTimeToTimeStringConverter.Convert(deathDate);
        }

        public string AdmittedState { get; private set; }
        public string EffortsCeased { get; private set; }
        public string DischargeAllive { get; private set; }
        public string AlliveAtOneYear { get; private set; }
        public string DeathDate { get; private set; }
        public string DeathTime { get; private set; }
        public string CPCOfDischarge { get; private set; }
        public string OPCOfDischarge { get; private set; }
    }
}
