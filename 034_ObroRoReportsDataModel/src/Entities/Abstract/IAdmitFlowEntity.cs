/*
 * Read-only contract for admission and efforts-ceased outcome values, each exposed as a string,
 * plus a hospital flag; the arrest and myocardial flow contracts both extend it.
 */
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.Entities.Abstract;
namespace ObroRo.ReportsDataModel.Entities.Abstract {
    public interface IAdmitFlowEntity {

        string Admitted { get; }

        string EffortsCeasedExpiredInField { get; }

        string EffortsCeasedExpiredInED { get; }

        string EffortsCeasedNotTransported  { get;}

        string EffortsCeased { get; }

        string AdmittedTransportedToICU   { get;  }

        string AdmittedNotTransported  { get;}

        string AdmittedAdmitted { get; }

        bool IsHospital { get; }
    }
}
