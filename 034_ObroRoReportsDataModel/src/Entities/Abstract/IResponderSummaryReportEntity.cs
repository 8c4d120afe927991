/*
 * One responder row of a case summary: number, vehicle, type, dispatch status and three event
 * times held as strings.
 */
namespace ObroRo.ReportsDataModel.Entities.Abstract
{
    public interface IResponderSummaryReportEntity
    {
        int ResponderNumber { get; }

        string VehicleId { get; }

        string ResponderType { get; }

        string StatusAtDispatch { get; }

        string DispatchTime { get; }

        string ArriveSceneTime { get; }

        string ArrivePatientTime { get; }
    }
}
