/*
 * Four outcome figures for a report flow, each exposed as a read-only string.
 */
namespace ObroRo.ReportsDataModel.Entities.Abstract
{
    public interface IOutcomeFlowEntity
    {
        string ExpiredInHospital { get; }

        string ExpiredOneYear { get; }

        string DischargedAlive { get; }

        string AliveOneYear { get; }
    }
}
