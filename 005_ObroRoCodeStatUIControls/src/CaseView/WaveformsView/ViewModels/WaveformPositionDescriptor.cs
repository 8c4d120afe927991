/*
 * Identifies a waveform position either by an event id or by a device time. Each constructor sets
 * exactly one of the two and leaves the other null.
 */
using System;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.ViewModels
{
    public class WaveformPositionDescriptor
    {
        public int? EventId { get; private set; }
        public DateTime? DeviceTime { get; private set; }

        public WaveformPositionDescriptor(int eventId)
        {
            DeviceTime = null;
            EventId = eventId;
        }

        public WaveformPositionDescriptor(DateTime deviceTime)
        {
            EventId = null;
            DeviceTime = deviceTime;
        }
    }
}
