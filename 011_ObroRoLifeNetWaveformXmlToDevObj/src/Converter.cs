/*
 * Reads one XML patient record holding a single sampled lead and turns it into a device episode
 * with one continuous report. ProcessFile loads the XML, checks it against an embedded schema, and
 * parses it into an XPatientRecord. The record's segments arrive already joined where contiguous
 * and with out-of-band samples rewritten. Each segment then becomes region mappings, a segment
 * entry and a block of bytes in the waveform stream, in document order. The finished episode goes
 * into DeviceEpisodes, so a caller such as ZipConverter can read it back after ConvertFile
 * returns.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using ObroRo.ConverterBase;
using ObroRo.CSS.ToolBox.ComHelpers;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetWaveformXmlToDevObj.Resources;
using ObroRo.LifeNetWaveformXmlToDevObj.Xml;

namespace ObroRo.LifeNetWaveformXmlToDevObj
{
    /// <summary>
    /// Exposed to COM under a fixed class id and ProgId with no generated class interface, so COM
    /// callers reach it only through the interfaces it implements.
    /// </summary>
    [ComVisible(true)]
    [Guid("EFFCA55F-F2E7-43E6-A161-89DC85838D96")]
    [ProgId("RS10v1CO2ToDevObj.XmlConverter")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IConverter))]
    public class Converter : PDOConverter
    {
        /// <summary>
        /// Manifest resource name of the schema; it must match the embedded resource exactly or
        /// SchemaSet throws.
        /// </summary>
        private const string SchemaLocation = "ObroRo.LifeNetWaveformXmlToDevObj.Resources.PatientRecord.xsd";

        /// <summary>
        /// Region number used in every region mapping added here; ZipConverter reuses it when it
        /// copies these waveforms into another report.
        /// </summary>
        internal const short CO2RegionNumber = 3;

        /// <summary>
        /// Built on first use by SchemaSet and then reused for every file this instance converts.
        /// </summary>
        private XmlSchemaSet _xmlSchemaSet;

        /// <summary>
        /// Only single files are accepted; any directory input fails straight away.
        /// </summary>
        protected override void ProcessDirectory(DirectoryInfo directory)
        {
            throw new NotSupportedException();
        }

        protected override void ProcessFile(FileInfo fileInfo)
        {
            // Whitespace-only nodes are dropped, any DTD is skipped, and with no resolver no
            // external resource is fetched while parsing.
            XmlReaderSettings readerSettings = new XmlReaderSettings
            {
                IgnoreWhitespace = true,
                DtdProcessing = DtdProcessing.Ignore,
                XmlResolver = null
            };
            XDocument document;
            using (XmlReader reader = XmlReader.Create(fileInfo.FullName, readerSettings))
            {
                document = XDocument.Load(reader, LoadOptions.None);
            }
            // Schema problems only post warnings, so conversion carries on, and a missing element
            // or attribute is caught later by XPatientRecord's required lookups.
            ValidateXml(document);
            XPatientRecord pr = new XPatientRecord(document);

            // Stamps the episode with this converter's name and version and the conversion time in
            // UTC.
            IDeviceEpisode deviceEpisode = new DeviceEpisode
            {
                ConverterID = ConverterName,
                ConversionUtc = DateTime.UtcNow,
                ConverterVersion = ConverterVersion
            };

            // Device fields are copied straight from the parsed record; the wrapper disposes the
            // device object when the block ends.
            using (DisposableCom<IDevice> device = new DisposableCom<IDevice>(deviceEpisode.Device()))
            {
                device.Value.Model = pr.DeviceInformation.Model;
                device.Value.SerialNumber = pr.DeviceInformation.SerialNumber;
                device.Value.SoftwareRevision = pr.DeviceInformation.SoftwareRevision;
            }

            using (DisposableCom<IReport> report = new DisposableCom<IReport>(deviceEpisode.Report()))
            {
                XLead lead = pr.WaveformInformation.Lead;
                // One waveform is created for the record's single lead. The sample rate is passed
                // multiplied by 1000, so a rate of 125 goes in as 125000; the trailing arguments
                // add no filtering.
                using (DisposableCom<IWaveforms> wfs = new DisposableCom<IWaveforms>(report.Value.Waveforms()))
                using (DisposableCom<IWaveform> wf = new DisposableCom<IWaveform>(wfs.Value.Add((short)lead.LeadId, (short)lead.BytesPerSample, lead.CountsPerUnit, lead.SampleRate * 1000, 0, 0, false)))
                using (DisposableCom<ObroRo.Interop.CaseAndDeviceFile.IStream> stream = new DisposableCom<ObroRo.Interop.CaseAndDeviceFile.IStream>(wf.Value.Stream() as ObroRo.Interop.CaseAndDeviceFile.IStream))
                {
                    // Running byte offset into the waveform stream. Each segment entry records
                    // where its bytes start, e.g. segments of 1000 and 600 bytes start at 0 and
                    // 1000, and the final total becomes the stream length.
                    int streamLength = 0;
                    const short beatRegion = 1;
                    short zoomRegion = 2;

                    using (DisposableCom<IRegionMappings> regionMappings = new DisposableCom<IRegionMappings>(report.Value.RegionMappings()))
                    {
                        foreach (XWaveformSegment segment in pr.Segments)
                        {
                            // Each segment gets two mappings over the same sample range: one to
                            // the fixed region 1, and one to its own region counting up from 2, so
                            // the third segment maps to region 4.
                            regionMappings.Value.Add(segment.StartSample, segment.NumberOfSamples, (short)segment.LeadId, CO2RegionNumber, beatRegion);
                            regionMappings.Value.Add(segment.StartSample, segment.NumberOfSamples, (short)segment.LeadId, CO2RegionNumber, zoomRegion);
                            zoomRegion++;

                            // Start and end times come from the record's sample-0 time plus an
                            // offset that TimeFromSampleNum works out from the sample number and
                            // rate; the end uses the segment's last sample, not the one after it.
                            DateTime startDate = pr.WaveformInformation.Sample0DateTime.Add(TimeFromSampleNum(segment.StartSample, lead.SampleRate));
                            DateTime endDate = pr.WaveformInformation.Sample0DateTime.Add(TimeFromSampleNum((segment.StartSample + segment.NumberOfSamples - 1), lead.SampleRate));

                            // The segment entry is added before its bytes are written, using the
                            // offset reached so far, so entries and stream contents line up in the
                            // same order.
                            wf.Value.Segments().Add(segment.StartSample, segment.NumberOfSamples, streamLength, segment.Data.Length, startDate, endDate);

                            byte[] data = segment.Data;
                            uint length = 0;
                            stream.Value.RemoteWrite(ref data[0], (uint)data.Length, ref length);

                            // A short write leaves the stream out of step with the recorded
                            // offsets, so conversion stops.
                            if (length != data.Length)
                            {
                                throw new ConverterException(NonLocalizableStrings.ErrorWritingToStream);
                            }

                            streamLength += (int)length;
                        }

                        // The stream length is set from the summed byte counts, and the stream is
                        // committed only after every segment has been written.
                        wf.Value.StreamLength = streamLength;
                        stream.Value.Commit(0);
                    }
                }

                // Each conversion gets a fresh report id, while both patient record ids take the
                // device's record id; ZipConverter later compares that id with another report's.
                report.Value.ReportGUID = Guid.NewGuid().ToString("D");
                report.Value.ReportType = ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE;
                report.Value.PatientRecordID = pr.DevicePatientRecordId;
                report.Value.DisplayedPatientRecordID = pr.DevicePatientRecordId;
                report.Value.PowerOnDateTime = pr.WaveformInformation.Sample0DateTime;
            }

            // The episode is published only after the device, waveform and report are all filled
            // in.
            DeviceEpisodes.Add(deviceEpisode);
        }

        private void ValidateXml(XDocument document)
        {
            document.Validate(SchemaSet, XmlSchemaValidationHandler);
        }

        /// <summary>
        /// The schema is read from the assembly's embedded resource once per instance and cached in
        /// _xmlSchemaSet. A missing resource throws ConverterException, and the field stays holding
        /// an empty set.
        /// </summary>
        private XmlSchemaSet SchemaSet
        {
            get
            {
                if (_xmlSchemaSet == null)
                {
                    _xmlSchemaSet = new XmlSchemaSet();
                    using (Stream resource = Assembly.GetExecutingAssembly().GetManifestResourceStream(SchemaLocation))
                    {
                        if (resource == null)
                        {
                            throw new ConverterException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.XmlSchemaNotFound, SchemaLocation));
                        }
                        
                        _xmlSchemaSet.Add(XmlSchema.Read(resource, null));
                    }

                }

                return _xmlSchemaSet;
            }
        }

        /// <summary>
        /// Receives every validation error and warning and posts each as a warning message, so
        /// validation itself never stops conversion.
        /// </summary>
        private void XmlSchemaValidationHandler(object sender, ValidationEventArgs e)
        {
            PostMessage(MessageLevel.MSGLVL_WARNING, string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.XmlSchemaValidationFailed, e.Message));
        }
    }
}
