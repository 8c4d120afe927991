/*
 * Corrects TrueCPR device episodes and then regroups device patient records. CorrectReport moves
 * power-on events on the compression-depth lead to sample 0 and reports whether it changed
 * anything. It skips an episode that already carries the power-on sample mark or comes from an
 * LP12-to-DevObj converter of version 17.0.0 or later. CorrectDevecePatientRecords folds every
 * record holding only an EventSummary report into the first record that has a TrueCPR report.
 */
using System;
using System.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.IncomingDataProcessor.DataCorrection
{
    internal static class TrueCPRReportCorrector
    {
        private static readonly Version NewTrueCPRToDevObjVersion = new Version(17, 0, 0);

        internal static bool CorrectReport(IReportEntity report)
        {
            using (IDeviceEpisodeReference pdoRef = report.CreateDeviceEpisodeReference())
            {
                if (ConverterInfo.IsPDOAlreadyCorrected(pdoRef.Value, NewTrueCPRToDevObjVersion, ConverterInfo.PowerOnEventSampleNumberCorrectedMark))
                {
                    // Returning false tells the caller nothing changed, so this report does not
                    // trigger record regrouping.
                    return false;
                }

                CorrectDeviceEpisode(pdoRef);
                return true;
            }
        }

        private static void CorrectDeviceEpisode(IDeviceEpisodeReference pdoRef)
        {
            foreach (IEvent evt in pdoRef.Value.Events())
            {
                // Device-configuration (power-on) events on the compression depth lead are moved to sample 0.
                if (evt.Type == EventType.DeviceConfiguration && evt.LeadID == (int) LeadId.TrueCPRCompressionDepth)
                {
                    evt.SampleNumber = 0;
                }
            }

            // The mark is appended after the events change, so a later call returns early.
            ConverterInfo.MarkPDOAsCorrected(pdoRef.Value, ConverterInfo.PowerOnEventSampleNumberCorrectedMark);
            pdoRef.MarkAsChanged();
        }

        internal static void CorrectDevecePatientRecords(ICaseEntity caseEntity)
        {
            IDevicePatientRecordList dprContainer = caseEntity.DevicePatientRecords;

            // First throws if no record has a TrueCPR report. The main record holds a TrueCPR
            // report, so it can never match the single-EventSummary filter below.
            IDevicePatientRecordEntity mainDPR = (from dpr in dprContainer
                                                  where dpr.Reports.Any(r => r.Type == ReportType.REPORT_TYPE_TRUE_CPR)
                                                  select dpr).First();

            // Each pass deletes one matching record, so the loop ends when none are left.
            while (true)
            {
                // find single reports of wrong type
                IDevicePatientRecordEntity dpr = (from d in dprContainer
                                                  where d.Reports.Count == 1 && d.Reports[0].Type == ReportType.EventSummary
                                                  select d).FirstOrDefault();
                if (dpr == null)
                {
                    break;
                }

                IReportEntity report = dpr.Reports[0];

                // correct dpr id
                using (IDeviceEpisodeReference pdoRef = report.CreateDeviceEpisodeReference())
                {
                    IReport rep = pdoRef.Value.Report();
                    rep.PatientRecordID = mainDPR.DPRId;
                    // Substring throws if the main record ID is shorter than 16 characters.
                    rep.DisplayedPatientRecordID = mainDPR.DPRId.Substring(0, 16);
                    pdoRef.MarkAsChanged();
                }

                // move report to proper DPR
                mainDPR.Reports.AddCopy(report);

                // remove DPR
                dprContainer.Delete(dpr);
            }
        }
    }
}
