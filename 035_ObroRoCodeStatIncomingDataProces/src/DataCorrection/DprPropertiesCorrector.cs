/*
 * Fills each device patient record's PowerOnDeviceTime and DurationInDays from its reports,
 * ignoring MissingData reports. The earliest real power-on time becomes PowerOnDeviceTime. When
 * there is also a report end time, the duration is the span from that power-on time to the latest
 * end time. Otherwise the longest single report duration is used, but only if it exceeds the
 * duration already stored.
 */
using System;
using System.Linq;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.IncomingDataProcessor.DataCorrection
{
    /// <summary>
    /// A correction to populate DPR.PowerOnDeviceTime and DPR.DurationInDays properties based on the PDO information, if not set from the outside.
    /// </summary>
    internal class DprPropertiesCorrector : ICaseProcessor
    {
        #region ICaseProcessor implementation
        public void ProcessCase(ICaseEntity caseEntity)
        {
            foreach (IDevicePatientRecordEntity dpr in caseEntity.DevicePatientRecords)
            {
                LoadDevicePatientRecordPropertiesFromReports(dpr);
            }
        }
        #endregion
        
        /// <summary>
        /// The sentinels MaxValue and MinValue mark "nothing found yet" and are tested at the end
        /// before anything is written.
        /// </summary>
        private static void LoadDevicePatientRecordPropertiesFromReports(IDevicePatientRecordEntity dpr)
        {
            var minPowerOnDate = DateTime.MaxValue;
            var maxEndDate = DateTime.MinValue;
            var pdoDuration = 0d;

            foreach (var reportEntity in dpr.Reports.Where(r => r.Type != ReportType.MissingData))   // exclude Missing Data from power on/duration calculation
            {
                using (var deviceEpisode = reportEntity.CreateDeviceEpisodeReference())
                {
                    var report = deviceEpisode.Value.Report();

                    var reportPowerOnDate = report.PowerOnDateTime;

                    // A power-on time within TimeHelper's delta of the default counts as unset, so
                    // it is left out of the minimum.
                    if (TimeHelper.CompareWithDelta(reportPowerOnDate, DefaultPdoPowerOnDate) != 0      // exclude reports with "Default PDO Power On Date"
                        && reportPowerOnDate < minPowerOnDate)
                    {
                        minPowerOnDate = reportPowerOnDate;
                    }

                    // A zero elapsed time is replaced by the offset of the last mapped waveform
                    // sample, taking the largest over all region mappings that have a matching
                    // lead.
                    var reportDurationInDays = report.ElapsedTime_days;

                    // calculate report duration fron CPR waveforms in case when it was not set by device
                    if (reportDurationInDays == 0)
                    {
                        foreach (IRegionMapping rm in report.RegionMappings())
                        {
                            IWaveform wf;
                            if (report.Waveforms().FindLead(rm.LeadID, out wf))
                            {
                                // SampleRate is divided by 1000 to give samples per second. For
                                // example, StartSample 0, NumberOfSamples 250001 and SampleRate
                                // 250000 give 250000 / 250 = 1000 s, which is 1000 / 86400 ≈
                                // 0.0116 days.
                                var lastSampleOffsetInDays = (rm.StartSample + rm.NumberOfSamples - 1) / (wf.SampleRate / 1000.0) / 86400.0;
                                reportDurationInDays = Math.Max(reportDurationInDays, lastSampleOffsetInDays);
                            }
                        }
                    }
                    
                    // This is the latest device time of any bound CPRAnalysisEnded event.
                    // FirstOrDefault yields no value when no such event exists, and that becomes
                    // MinValue below.
                    var maxDeviceTime =
                            reportEntity.SelectBoundEvents()
                            .Where(e => e.Type == EventType.CPRAnalysisEnded)
                            .Select(e => e.DeviceTime)
                            .OrderByDescending(dt => dt.Value)
                            .FirstOrDefault();

                    var reportEndDate = maxDeviceTime.HasValue ? maxDeviceTime.Value : DateTime.MinValue;

                    // pdoDuration keeps the longest report duration, including reports with the
                    // default power-on date. It is used only as the fallback.
                    if (pdoDuration < reportDurationInDays)
                    {
                        pdoDuration = reportDurationInDays;
                    }

                    // Only reports with a positive duration and a real power-on time add to
                    // maxEndDate. The end time from the event alone is not enough.
                    if (reportDurationInDays > 0 && TimeHelper.CompareWithDelta(reportPowerOnDate, DefaultPdoPowerOnDate) != 0)
                    {
                        // Power-on time plus duration wins over an earlier event time. For
                        // example, 10:00 plus 0.25 days gives 16:00, which replaces an event time
                        // of 15:00.
                        var calculatedEndDate = reportPowerOnDate.AddDays(reportDurationInDays);
                        if (calculatedEndDate > reportEndDate)
                        {
                            // PDO contains valid PowerOnDate & DurationInDays, but "CPRAnalysisEnded" event is not bound or contains invalid time
                            reportEndDate = calculatedEndDate;
                        }

                        if (reportEndDate > maxEndDate)
                        {
                            maxEndDate = reportEndDate;
                        }
                    }
                }
            }

            // If no report had a real power-on time, the existing PowerOnDeviceTime is left
            // unchanged.
            if (minPowerOnDate != DateTime.MaxValue)
            {
                dpr.PowerOnDeviceTime = minPowerOnDate;
            }

            if (minPowerOnDate != DateTime.MaxValue && maxEndDate != DateTime.MinValue)
            {
                // For example, an earliest power-on at 10:00 and a latest end at 22:00 on the same
                // day give 0.5.
                dpr.DurationInDays = (maxEndDate - minPowerOnDate).TotalDays;
                return;
            }

            // As a fallback, fall back to pdoDuration if either the Power On or the Max End date were not available
            if (pdoDuration > dpr.DurationInDays)
                dpr.DurationInDays = pdoDuration;
        }
        
        
        /// <summary>
        /// The reference value is the power-on time held by the report of a newly constructed
        /// DeviceEpisodeClass.
        /// </summary>
        private static readonly DateTime DefaultPdoPowerOnDate = new DeviceEpisodeClass().Report().PowerOnDateTime;
    }

}
