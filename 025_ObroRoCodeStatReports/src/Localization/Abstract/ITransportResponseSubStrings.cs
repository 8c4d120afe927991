/*
 * Labels for a case report's transport section: the vehicle, scene departure time and destination
 * arrival time.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    internal interface ITransportResponseSubStrings : ICaseReportStringsBase
    {
        string TransportVehicleLabel { get; }
        string DepartSceneTimeLabel { get; }
        string ArriveDestinationTimeLabel { get; }
    }
}
