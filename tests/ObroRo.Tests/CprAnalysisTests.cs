using System;
using System.Linq;
using ObroRo.CodeStat.CprAnalysis;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.Interop.LifenetInterfaceDefs;
using Xunit;

namespace ObroRo.Tests
{
    /// <summary>
    /// Cases and device episodes made in memory (through the case-file and device-episode stand-in)
    /// for the CPR analysis, incoming-data and ECG filter tests.
    /// </summary>
    internal static class CprTestData
    {
        public const short ImpedanceLeadId = 246;
        public const int ImpedanceRateHz = 125;
        public static readonly DateTime PowerOn = new DateTime(2021, 3, 4, 10, 0, 0);

        /// <summary>
        /// A report of the given type in a new case, holding the episode in memory.
        /// </summary>
        public static IReportEntity NewReport(ReportType type, IDeviceEpisode episode)
        {
            IReportEntity report = TestData.NewCase().DevicePatientRecords.CreateNew().Reports.CreateNew(type);
            report.SetDeviceEpisode(episode, true);
            return report;
        }

        /// <summary>
        /// An episode from the given device whose impedance lead (one segment from power-on, 1000
        /// counts per ohm) holds the samples.
        /// </summary>
        public static DeviceEpisodeClass ImpedanceEpisode(ReportType type, string model, short[] samples)
        {
            var episode = new DeviceEpisodeClass();
            episode.Device().Model = model;
            episode.Device().ModelType = model;
            IReport report = episode.Report();
            report.ReportType = type;
            report.PowerOnDateTime = PowerOn;
            report.ElapsedTime_days = samples.Length / (double)ImpedanceRateHz / 86400.0;
            AddLead(report, ImpedanceLeadId, ImpedanceRateHz, 1000, samples, 2);
            episode.Events().Add(EventType.eSYSALIOPwrOn, 1, PowerOn, 0, ImpedanceLeadId, 0, ImpedanceRateHz * 1000);
            return episode;
        }

        public static IWaveform AddLead(IReport report, short leadId, int rateHz, int countsPerUnit, short[] samples, short region)
        {
            IWaveform waveform = report.Waveforms().Add(leadId, 2, countsPerUnit, rateHz * 1000, 0, 0, false);
            var bytes = new byte[samples.Length * 2];
            Buffer.BlockCopy(samples, 0, bytes, 0, bytes.Length);
            var stream = (System.Runtime.InteropServices.ComTypes.IStream)waveform.Stream();
            stream.Write(bytes, bytes.Length, IntPtr.Zero);
            waveform.StreamLength = bytes.Length;
            waveform.Segments().Add(0, samples.Length, 0, bytes.Length, PowerOn, PowerOn.AddSeconds(samples.Length / (double)rateHz));
            report.RegionMappings().Add(0, samples.Length, leadId, region, 0);
            return waveform;
        }

        /// <summary>
        /// Impedance (in counts of 1 milliohm) with a slow breathing drift, and between the given
        /// seconds one compression every 60/rate seconds: a 0.6 ohm push and release.
        /// </summary>
        public static short[] Impedance(int seconds, double cprFrom, double cprTo, double ratePerMin)
        {
            var random = new Random(7);
            var samples = new short[seconds * ImpedanceRateHz];
            double period = 60.0 / ratePerMin;
            for (int i = 0; i < samples.Length; i++)
            {
                double t = i / (double)ImpedanceRateHz;
                double value = 20000 + 30 * Math.Sin(2 * Math.PI * 0.2 * t) + random.Next(-5, 6);
                if (t >= cprFrom && t < cprTo)
                {
                    value += 300 * (1 - Math.Cos(2 * Math.PI * (t - cprFrom) / period));
                }
                samples[i] = (short)value;
            }
            return samples;
        }
    }

    /// <summary>
    /// CPR analysis (017): the compressions found in a report's impedance signal are written to its
    /// CPR data, through CprAlgorithm.RecalculateCPRData as the program calls it.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class CprAnalysisTests
    {
        [Fact]
        public void CompressionsAreFoundWhereTheImpedanceHasThem()
        {
            // 60 s of signal; CPR at 100 per minute from 10 s to 40 s.
            short[] impedance = CprTestData.Impedance(60, 10, 40, 100);
            IReportEntity report = CprTestData.NewReport(ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY,
                CprTestData.ImpedanceEpisode(ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY, "LP15", impedance));

            CprAlgorithm.RecalculateCPRData(report, 1.0, true, false, false, false, false);

            ICVDACResultEntity cvdac = report.CPRData.CVDACResult;
            Assert.Equal(CDACStatus.Successfully, cvdac.CDACProcessingStatus);
            Assert.Equal(CprTestData.PowerOn, cvdac.SampleZeroDeviceTime);
            Assert.Equal(CprTestData.ImpedanceRateHz, cvdac.SampleRateHz);
            Assert.Equal(impedance.Length, cvdac.CPRSamplePoints.SampleCount);
            Assert.True(cvdac.CPRSamplePoints.All(f => f.IsValidDataState()));

            double[] seconds = report.CPRData.Compressions.Select(c => (c.DeviceTime - CprTestData.PowerOn).TotalSeconds).ToArray();
            Assert.InRange(seconds.Length, 45, 52);
            Assert.All(seconds, s => Assert.InRange(s, 9.5, 40.5));
            // One compression every 0.6 s.
            Assert.InRange(seconds.Zip(seconds.Skip(1), (a, b) => b - a).Average(), 0.55, 0.65);
        }

        [Fact]
        public void TooShortAnImpedanceSignalIsRecordedAsInadequate()
        {
            // 1 s of impedance is less than the 250 samples the analysis needs.
            IReportEntity report = CprTestData.NewReport(ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY,
                CprTestData.ImpedanceEpisode(ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY, "LP15", CprTestData.Impedance(1, 0, 1, 100)));

            CprAlgorithm.RecalculateCPRData(report, 1.0, true, false, false, false, false);

            Assert.Equal(CDACStatus.InadequateImpedance, report.CPRData.CVDACResult.CDACProcessingStatus);
            Assert.Empty(report.CPRData.Compressions);
        }

        [Fact]
        public void SplineThroughPointsOfACubicGivesTheCubicUpToTheLastPoint()
        {
            Func<double, double> cubic = x => x * x * x - 2 * x * x;
            var spline = new ObroRo.CodeStat.CprAnalysis.Signal.Spline(
                Enumerable.Range(0, 6).Select(i => new System.Collections.Generic.KeyValuePair<double, double>(2 * i, cubic(2 * i))).ToArray());
            var values = new double[11];

            spline.Interpolate((i, v) => values[i] = v, 0, 10);
            spline.Interpolate((i, v) => values[i] = v, 10, 1);

            for (var i = 0; i <= 10; i++)
            {
                Assert.InRange(values[i], cubic(i) - 1e-6, cubic(i) + 1e-6);
            }
        }
    }
}
