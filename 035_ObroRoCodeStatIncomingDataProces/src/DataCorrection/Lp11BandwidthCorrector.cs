/*
 * Forces the baseline and low-pass cutoffs of LP11 waveforms to fixed values. Only records from
 * LP11 devices are used, and only reports of the listed types. For each such report, the device
 * episode is opened. Waveforms on the standard twelve ECG leads or PaddlesGeneric whose cutoffs
 * differ from the constants are overwritten. No mark is written, so the cutoff comparison alone
 * keeps a second run from changing anything.
 */
using System.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.IncomingDataProcessor.DataCorrection
{
    internal class Lp11BandwidthCorrector : ICaseProcessor
    {
        /// <summary>
        /// These two cutoffs are always written together to every matching waveform.
        /// </summary>
        private const int BandwidthLowerFrequency = 500;
        private const int BandwidthHigherFrequency = 1000000;

        /// <summary>
        /// Only records whose device model is LP11 are used.
        /// </summary>
        public void ProcessCase(ICaseEntity caseEntity)
        {
            // filter devices
            var reports = caseEntity.DevicePatientRecords
                                    .Where(dpr => dpr.DeviceModel == DeviceModel.LP11)
                                    .SelectMany(dpr => dpr.Reports)
                                    .Where(IsReportAffected);

            // The query is lazy, so the filters run as this loop enumerates.
            foreach (var report in reports)
            {
                using (var pdoRef = report.CreateDeviceEpisodeReference())
                {
                    CorrectDeviceEpisode(pdoRef);
                }
            }
        }

        /// <summary>
        /// Report types outside this list keep their cutoffs.
        /// </summary>
        private static bool IsReportAffected(IReportEntity report)
        {
            switch (report.Type)
            {
                case ReportType.REPORT_TYPE_TWELVE_LEAD:
                case ReportType.NSR:
                case ReportType.Rhythm:
                case ReportType.Medical:
                case ReportType.Therapy:
                case ReportType.ArrtPartial:
                case ReportType.ArrtFull:
                case ReportType.REPORT_TYPE_STANDARD:
                case ReportType.IModeSummary:
                    return true;
            }
            return false;
        }

        private static void CorrectDeviceEpisode(IDeviceEpisodeReference deviceEpisode)
        {
            var waveforms = deviceEpisode.Value.Report()
                                             .Waveforms()
                                             .Cast<ObroRo.Interop.LifenetInterfaceDefs.IWaveform>()
                                             .Where(DoesWaveformNeedCorrection);

            foreach (var waveform in waveforms)
            {
                waveform.BaseLineCutoff = BandwidthLowerFrequency;
                waveform.LowPassCutoff = BandwidthHigherFrequency;
                // This is called once per corrected waveform, so an episode with nothing to
                // correct is never flagged as changed.
                deviceEpisode.MarkAsChanged();
            }
        }

        private static bool DoesWaveformNeedCorrection(ObroRo.Interop.LifenetInterfaceDefs.IWaveform waveform)
        {
            switch ((LeadId) waveform.LeadID)
            {
                case LeadId.I:
                case LeadId.II:
                case LeadId.III:
                case LeadId.AVR:
                case LeadId.AVL:
                case LeadId.AVF:
                case LeadId.V1:
                case LeadId.V2:
                case LeadId.V3:
                case LeadId.V4:
                case LeadId.V5:
                case LeadId.V6:
                case LeadId.PaddlesGeneric:
                    // A waveform already at both values is skipped. One that differs in either
                    // cutoff gets both set.
                    return waveform.BaseLineCutoff != BandwidthLowerFrequency || waveform.LowPassCutoff != BandwidthHigherFrequency;
            }

            // Any lead not listed is left untouched.
            return false;
        }
    }
}
