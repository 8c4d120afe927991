/*
 * Read-only outcome section of a case summary, with admission, survival, death and discharge-score
 * values all held as strings.
 */
namespace ObroRo.ReportsDataModel.Entities.Abstract
{
    public interface IOutcomeSummaryReportEntity
    {
        string AdmittedState { get; }

        string EffortsCeased { get; }

        string DischargeAllive { get; }

        string AlliveAtOneYear { get; }

        string DeathDate { get; }

        string DeathTime { get; }

        string CPCOfDischarge { get; }

        string OPCOfDischarge { get; }
    }
}
