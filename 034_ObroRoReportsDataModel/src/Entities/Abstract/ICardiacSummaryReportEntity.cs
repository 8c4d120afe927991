/*
 * Read-only contract for the cardiac section of a case summary report. Arrest and myocardial
 * answers, along with collapse, symptom-onset and intervention dates and times, are all exposed as
 * strings. Three bool flags pair with the witnessed-by, initial rhythm and intervention values,
 * each of which also has a label member.
 */
namespace ObroRo.ReportsDataModel.Entities.Abstract {
    public interface ICardiacSummaryReportEntity {
        string DateOfCollapse { get; }

        string TimeOfCollapse { get; }

        string IsConfirmedArrest { get; }

        string IsResuscitationAttempted { get; }

        string Etiology { get; }

        string ArrestWitnessedBy { get; }

        bool IsArrestWitnessedByVisible { get; }

        string ArrestWitnessedLabel { get; }

        string InitialRhythm { get; }

        string InitialRhythmLabel { get; }

        bool IsInitialRhythmVisible { get; }

        string IsBystanderCPR { get; }

        string IsROSC { get; }

        string DateOnsetSymptoms { get; }

        string TimeOnsetSymptoms { get; }

        string IsPossibleMI { get; }

        string STElevation { get; }

        string IsConfirmedMI { get; }

        string Intervention { get; }

        string InterventionLabel { get; }

        bool IsInterventionVisible { get; }

        string DateOfIntervention { get; }

        string TimeOfIntervention { get; }
        }
}
