/*
 * Converts an archive that holds one waveform file and one report file into device episodes. The
 * waveform file goes through a new Converter, and the report file through a COM converter created
 * from a fixed class id. The report converter's first continuous complete episode is then found,
 * and every waveform of the waveform episode is copied into that report. Region mappings, segment
 * entries and stream bytes are copied as well. Only the report converter's episodes are published,
 * now carrying the merged waveforms. Both converters are disposed whether or not the merge
 * succeeds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using ObroRo.ConverterBase;
using ObroRo.CSS.ToolBox.ComHelpers;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetWaveformXmlToDevObj.Resources;

namespace ObroRo.LifeNetWaveformXmlToDevObj
{
    /// <summary>
    /// Exposed to COM under its own class id and ProgId, separate from Converter.
    /// </summary>
    [ComVisible(true)]
    [Guid("2AED2FC0-0894-41BB-8547-DE89BB5288F7")]
    [ProgId("RS10v1CO2ToDevObj.PDZConverter")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IConverter))]
    public class ZipConverter : PDOConverter
    {
        /// <summary>
        /// Copy buffer size for CopySegmentData, 0x800000 bytes, i.e. 8,388,608 bytes.
        /// </summary>
        private const int _copyBlockSize = 0x800000;

        protected override void ProcessDirectory(DirectoryInfo directory)
        {
            throw new NotSupportedException();
        }

        protected override void ProcessFile(FileInfo fileInfo)
        {
            // The archive wrapper is disposed when processing ends, after both converters have
            // been disposed in the finally block.
            using (ZippedData zippedData = new ZippedData(fileInfo))
            {
                FileInfo waveformEpisodeFile = zippedData.GetSingleFile("pdx");
                FileInfo reportEpisodeFile = zippedData.GetSingleFile("lp20");

                Converter waveformConverter = null;
                DisposableCom<IConverter> reportConverter = null;
                try
                {
                    waveformConverter = new Converter();
                    // Created from its class id through COM and wrapped so it is disposed in the
                    // finally block.
                    reportConverter = new DisposableCom<IConverter>((IConverter)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("3929CB5C-58E6-4D28-AC06-DCED3E1E40F7"))));

                    waveformConverter.ConvertFile(waveformEpisodeFile.FullName);
                    reportConverter.Value.ConvertFile(reportEpisodeFile.FullName);

                    // The first episode whose report is continuous complete is the merge target;
                    // if there is none, conversion fails with a message naming the archive.
                    IDeviceEpisode continuousEpisode = reportConverter.Value.Cast<IDeviceEpisode>().FirstOrDefault((x) => x.Report().ReportType == ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE);
                    if (continuousEpisode == null)
                    {
                        throw new ConverterException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.ContinuousReportIsMissing, zippedData.FileName));
                    }

                    // First throws InvalidOperationException if the waveform converter produced no
                    // episode; Converter produces one per file it converts.
                    IDeviceEpisode co2Episode = waveformConverter.Cast<IDeviceEpisode>().First();

                    Merge(zippedData.FileName, continuousEpisode, co2Episode);
                    // Episodes are taken from the report converter after Merge has added the
                    // copied waveforms to the target report.
                    DeviceEpisodes.AddRange(reportConverter.Value.Cast<IDeviceEpisode>());
                }
                finally
                {
                    // Both converters are disposed even when conversion or merging throws, and
                    // each check covers a failure before it was created.
                    if (waveformConverter != null)
                    {
                        waveformConverter.Dispose();
                    }

                    if (reportConverter != null)
                    {
                        reportConverter.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Copies every waveform in the source report into the target report, along with its
        /// segment entries, its region mappings and the bytes of its stream.
        /// </summary>
        private static void Merge(string archiveName, IDeviceEpisode continuousEpisode, IDeviceEpisode co2Episode)
        {
            IReport report = continuousEpisode.Report();
            IReport co2Report = co2Episode.Report();

            // The two reports must share a patient record id, otherwise nothing is merged and
            // conversion fails naming both ids and the archive.
            if (report.PatientRecordID != co2Report.PatientRecordID)
            {
                throw new ConverterException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.ContinuousAndCO2DPRDoesNotMatch, report.PatientRecordID, co2Report.PatientRecordID, archiveName));
            }

            foreach (IWaveform co2Waveform in co2Report.Waveforms())
            {
                // The new waveform takes all its settings from the source, including the sample
                // rate as stored there, without rescaling.
                IWaveform targetWaveform = report.Waveforms().Add(co2Waveform.LeadID, co2Waveform.SampleSize, co2Waveform.CountsPerUnit, co2Waveform.SampleRate, co2Waveform.BaseLineCutoff, co2Waveform.LowPassCutoff, co2Waveform.DataIsFiltered);

                long offset = 0;

                using (DisposableCom<ObroRo.Interop.CaseAndDeviceFile.IStream> source = new DisposableCom<ObroRo.Interop.CaseAndDeviceFile.IStream>(co2Waveform.Stream() as ObroRo.Interop.CaseAndDeviceFile.IStream))
                {
                    // Seeks the source stream to offset 0 from its start so that reading begins at
                    // its first byte.
                    _LARGE_INTEGER position = new _LARGE_INTEGER();
                    position.QuadPart = 0;
                    _ULARGE_INTEGER newPosition = new _ULARGE_INTEGER();
                    source.Value.RemoteSeek(position, 0, ref newPosition);

                    using (DisposableCom<ObroRo.Interop.CaseAndDeviceFile.IStream> destination = new DisposableCom<ObroRo.Interop.CaseAndDeviceFile.IStream>(targetWaveform.Stream() as ObroRo.Interop.CaseAndDeviceFile.IStream))
                    {
                        using (DisposableCom<IRegionMappings> regionMappings = new DisposableCom<IRegionMappings>(report.RegionMappings()))
                        {
                            const short beatRegion = 1;
                            // Region numbering starts again at 2 for each waveform, matching
                            // Converter: every segment maps to region 1 and to its own region,
                            // which counts up from 2.
                            short zoomRegion = 2;
                            foreach (ISegment segment in co2Waveform.Segments())
                            {
                                regionMappings.Value.Add(segment.AbsoluteSample, segment.NumberOfSamples, co2Waveform.LeadID, Converter.CO2RegionNumber, beatRegion);
                                regionMappings.Value.Add(segment.AbsoluteSample, segment.NumberOfSamples, co2Waveform.LeadID, Converter.CO2RegionNumber, zoomRegion);
                                zoomRegion++;

                                // Segment entries are rebuilt with offsets from the running byte
                                // total. They keep the source's sample numbers and dates, and the
                                // bytes are read from the source in segment order.
                                targetWaveform.Segments().Add(segment.AbsoluteSample, segment.NumberOfSamples, (int)offset, segment.LengthInBytes, segment.StartDate, segment.EndDate);
                                CopySegmentData(source.Value, (uint)segment.LengthInBytes, destination.Value);

                                offset += segment.LengthInBytes;
                            }
                        }
                        // The stream length is the sum of all copied segment lengths.
                        targetWaveform.StreamLength = (int)offset;
                    }
                }
            }
        }

        private static void CopySegmentData(ObroRo.Interop.CaseAndDeviceFile.IStream sourceStream, uint numBytes, ObroRo.Interop.CaseAndDeviceFile.IStream destStream)
        {
            // A zero-byte segment returns before any buffer is allocated.
            if (numBytes <= 0)
            {
                return;
            }

            byte[] buffer = new byte[_copyBlockSize];

            uint bytesLeft = numBytes;
            do
            {
                // Moves at most one buffer per pass. For example, 10,000,000 bytes take two
                // passes, 8,388,608 bytes and then 1,611,392 bytes.
                uint bytesToTransfer = (uint)Math.Min(buffer.Length, bytesLeft);
                uint bytesRead = 0;
                sourceStream.RemoteRead(ref buffer[0], bytesToTransfer, ref bytesRead);
                // A short read or write stops conversion rather than leaving the destination
                // stream out of step with its segment offsets.
                if (bytesToTransfer != bytesRead)
                {
                    throw new ConverterException(NonLocalizableStrings.ErrorReadingFromStream);
                }

                uint bytesWritten = 0;
                destStream.RemoteWrite(ref buffer[0], bytesRead, ref bytesWritten);
                if (bytesRead != bytesWritten)
                {
                    throw new ConverterException(NonLocalizableStrings.ErrorWritingToStream);
                }

                bytesLeft -= bytesRead;
            } while (bytesLeft > 0);
        }
    }
}
