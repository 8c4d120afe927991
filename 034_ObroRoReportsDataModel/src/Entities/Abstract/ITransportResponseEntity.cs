/*
 * Transport leg of a case summary: vehicle, departure and arrival times, plus a destination with
 * its own label and visibility flag.
 */
namespace ObroRo.ReportsDataModel.Entities.Abstract
{
    public interface ITransportResponseEntity
    {
        string TransportVehicle { get; }

        string DepartSceneTime { get; }

        string Destination { get; }

        string DestinationLabel { get; }

        bool IsDestinationVisible { get; }

        string ArriveDestinationTime { get; }
    }
}
