/*
 * Read-only contract for the cardiac arrest flow: it combines the admit and episode flow members
 * with string values for the resuscitation, witness, initial rhythm, bystander CPR and ROSC
 * branches.
 */
using ObroRo.ReportsDataModel.Entities.Abstract;

namespace ObroRo.ReportsDataModel.Entities.Abstract {
    public interface ICardiacArrestFlowEntity :IAdmitFlowEntity, ICardiacEpisodeFlowEntity {
        string ResuscitationsNotAttempted { get; }

        string ResuscitationsAttempted { get; }

        string NotWitnessed { get;  }

        string WitnessedBystander { get; }

        string WitnessedEMS { get; }

        string OtherRhythm { get; }

        string InitialRhythm { get;  }

        string NoBystanderCPR { get; }

        string BystanderCPR { get;}

        string NoROSC { get; }

        string ROSC { get; }
}
}
