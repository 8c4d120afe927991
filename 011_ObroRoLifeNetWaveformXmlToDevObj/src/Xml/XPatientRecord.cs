/*
 * Parses the PatientRecord root into its record id, device information, waveform information and a
 * list of segments. As WaveformSegment elements are read in document order, each one that starts
 * exactly where the previous run ends is appended to that run. A gap closes the run, which then
 * has its out-of-band samples rewritten through Correct and is stored. Segments therefore holds
 * runs that do not touch one another, each corrected once.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;

namespace ObroRo.LifeNetWaveformXmlToDevObj.Xml
{
    class XPatientRecord
    {
        private readonly List<XWaveformSegment> _segments;

        public XPatientRecord(XDocument document)
        {
            // The document's root element must be PatientRecord, since GetRequiredElement only
            // looks at direct children.
            XElement patientRecordElement = document.GetRequiredElement("PatientRecord");

            string devPrid = (string)patientRecordElement.GetRequiredAttribute("dprid");
            DevicePatientRecordId = devPrid;
            DeviceInformation = new XDeviceInformation(patientRecordElement.GetRequiredElement("DeviceInformation"));
            // Waveform information is parsed before the segments because Correct needs its lead's
            // out-of-band values.
            WaveformInformation = new XWaveformInformation(patientRecordElement.GetRequiredElement("WaveformInformation"));
            _segments = new List<XWaveformSegment>();
            XElement waveformSegmentsElement = patientRecordElement.GetRequiredElement("WaveformSegments");

            // The run being built; it stays null until the first segment is read, so an empty
            // WaveformSegments element gives an empty list.
            XWaveformSegment mergedSegment = null;
            foreach (XElement waveformSegmentElement in waveformSegmentsElement.Descendants("WaveformSegment"))
            {
                if (mergedSegment == null)
                {
                    mergedSegment = new XWaveformSegmentUInt16(waveformSegmentElement);
                }
                else
                {
                    XWaveformSegment segment = new XWaveformSegmentUInt16(waveformSegmentElement);

                    // A segment joins the run only if it starts at the run's end sample. For
                    // example, a run from 0 with 500 samples takes a segment starting at 500, but
                    // a segment starting at 1200 closes it.
                    if (mergedSegment.StartSample + mergedSegment.NumberOfSamples == segment.StartSample)
                    {
                        mergedSegment.Append(segment);
                    }
                    else
                    {
                        mergedSegment.Correct(WaveformInformation);
                        _segments.Add(mergedSegment);
                        mergedSegment = segment;
                    }
                }
            }

            // The last run is never closed by a gap, so it is corrected and stored here.
            if (mergedSegment != null)
            {
                mergedSegment.Correct(WaveformInformation);
                _segments.Add(mergedSegment);
            }
        }

        public string DevicePatientRecordId { get; private set; }

        public XDeviceInformation DeviceInformation { get; private set; }

        public XWaveformInformation WaveformInformation { get; private set; }

        /// <summary>
        /// Each call wraps the live list in a new read-only view, so callers cannot add or remove
        /// segments.
        /// </summary>
        public IList<XWaveformSegment> Segments
        {
            get
            {
                return new ReadOnlyCollection<XWaveformSegment>(_segments);
            }
        }
    }
}
