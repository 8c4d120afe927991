/*
 * Flattens one responder into display strings for a summary report row, or builds a blank row that
 * carries only a responder number. The first constructor copies vehicle, type and dispatch status.
 * It converts the dispatch, scene-arrival and patient-arrival event times to time strings.
 * CreateDefault uses the second constructor.
 */
using ObroRo.CodeStat.Presentation.Converters;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.Extensions;

namespace ObroRo.ReportsDataModel.Entities
{
  internal class ResponderSummaryReportEntity : IResponderSummaryReportEntity
  {
    internal ResponderSummaryReportEntity(IResponderEntity responderEntity)
    {
      // The responder number is cast to int to fit the row's ResponderNumber property.
      ResponderNumber = (int)responderEntity.ResponderNumber;
      VehicleId = responderEntity.Vehicle;
      ResponderType = responderEntity.ResponderType;
      StatusAtDispatch = responderEntity.StatusAtDispatch;
      DispatchTime = CSDateTimeToTimeStringConverter.Convert(responderEntity.GetEventDateTime(EventType.DispatchTime));
      ArriveSceneTime = CSDateTimeToTimeStringConverter.Convert(responderEntity.GetEventDateTime(EventType.SceneArrivalTime));
      ArrivePatientTime = CSDateTimeToTimeStringConverter.Convert(responderEntity.GetEventDateTime(EventType.ArriveAtPatientTime));
    }

    internal ResponderSummaryReportEntity(int responderNumber)
    {
      // Every text property is set to an empty string, so a placeholder row has no null fields.
      VehicleId = ResponderType = StatusAtDispatch = DispatchTime = ArriveSceneTime = ArrivePatientTime = string.Empty;
      ResponderNumber = responderNumber;
    }

    /// <summary>
    /// Wraps the number-only constructor, giving a blank row for the given number.
    /// </summary>
    internal static ResponderSummaryReportEntity CreateDefault(int responderNumber)
    {
      return new ResponderSummaryReportEntity(responderNumber);
    }

    public string VehicleId { get; private set; }

    public string ResponderType { get; private set; }

    public string StatusAtDispatch { get; private set; }

    public string DispatchTime { get; private set; }

    public string ArriveSceneTime { get; private set; }

    public string ArrivePatientTime { get; private set; }

    public int ResponderNumber { get; private set; }
  }
}
