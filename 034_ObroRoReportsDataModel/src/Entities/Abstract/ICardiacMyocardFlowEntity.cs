/*
 * Read-only contract for the myocardial flow, adding MI, ST elevation and intervention strings, an
 * intervention label and a selection flag to the admit and episode members.
 */
using ObroRo.ReportsDataModel.Entities.Abstract;

namespace ObroRo.ReportsDataModel.Entities.Abstract {
    public interface ICardiacMyocardFlowEntity:IAdmitFlowEntity,ICardiacEpisodeFlowEntity {
        string TreatedAsMI { get; }

        string NotSTElevation { get; }

        string STElevation { get;  }

        string NoIntervention { get; }

        string Intervention { get; }

        string InterventionLabel { get; }

        string OtherIntevention { get; }

        bool IsInterventionSelected { get;}
    }
}
