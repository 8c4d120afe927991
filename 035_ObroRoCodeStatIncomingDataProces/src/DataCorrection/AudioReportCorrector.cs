/*
 * Makes sure an audit report has an AudioStart primary event, creating one from the device
 * episode's report data when it is missing. The new event's device event ID and ordinal come from
 * existing values. Power-on times are then pulled back to the device time of the report's
 * device-configuration event.
 */
using System;
using System.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.IncomingDataProcessor.DataCorrection
{
    internal class AudioReportCorrector
    {
        public static void CorrectAudioReport(IReportEntity report)
        {
            // A report whose primary event is already AudioStart needs nothing, so running this
            // again on a corrected report does nothing.
            if (report.PrimaryEventId != ReferencingEntityId.Empty)
            {
                var pe = report.GetPrimaryEvent();
                if (pe.Type == EventType.AudioStart)
                {
                    return;
                }
            }

            using (IDeviceEpisodeReference deviceEpisodeRef = report.CreateDeviceEpisodeReference())
            {
                IReport ieReport = deviceEpisodeRef.Value.Report();
                int eventOrdinal = ieReport.ReportEventID + 1;
                DateTime powerOnDateTime = ieReport.PowerOnDateTime;

                // The event time is the episode's power-on time as read before the possible
                // overwrite at the end of this block.
                var audioStartEvent = report.ParentDevicePatientRecord.ParentCase.Events.CreateNewReportBound(EventType.AudioStart, report, powerOnDateTime);
                var reportBoundEvents = report.SelectBoundEvents();
                // This is the next ID after the highest among the bound events: IDs 3 and 7 give
                // 8, and no bound events give 1.
                audioStartEvent.DeviceEventId = reportBoundEvents.Count == 0 ? 1 : reportBoundEvents.Max(c => c.DeviceEventId) + 1;
                audioStartEvent.Values.CreateNew(EventValue.EventOrdinal).ValueInt32Raw = eventOrdinal;
                report.PrimaryEventId = audioStartEvent.Id;

                ICaseEventEntity powerOnEvent = reportBoundEvents.FirstOrDefault(e => e.Type == EventType.DeviceConfiguration);
                // Without a device-configuration event that carries a device time, both power-on
                // times stay as they are.
                if (powerOnEvent == null || !powerOnEvent.DeviceTime.HasValue)
                {
                    return;
                }

                DateTime pdoPowerOnTime = powerOnEvent.DeviceTime.Value;
                // This only moves the record's power-on time earlier, never later.
                if (report.ParentDevicePatientRecord.PowerOnDeviceTime > pdoPowerOnTime)
                {
                    report.ParentDevicePatientRecord.PowerOnDeviceTime = pdoPowerOnTime;
                }

                ieReport.PowerOnDateTime = pdoPowerOnTime;
            }
        }
    }
}
