/*
 * Runs per-report corrections over every report of a case. CPR data is recalculated unless
 * configuration suppresses it. It is then limited in duration, or, for TrueCPR reports, the device
 * episode is corrected. Audit reports get the AudioStart fix and a re-sort of their record's
 * reports. After the pass, records are merged if any TrueCPR report was corrected, and filtered
 * ECG reports are deleted last.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Threading;
using ObroRo.CodeStat.CprAnalysis;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CSS.ToolBox.DebugUtils;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.IncomingDataProcessor.DataCorrection
{
    internal class CaseReportsProcessor : ICaseProcessor
    {   
        public void ProcessCase(ICaseEntity caseEntity)
        {
            bool hasTruecprCPRData = false;
            // ToArray takes a snapshot of the reports, so the Sort inside the loop does not
            // disturb the enumeration.
            foreach (IReportEntity report in caseEntity.DevicePatientRecords.SelectMany(dpr => dpr.Reports).ToArray())
            {
                if (report.HasCPRData)
                {
                    if (!IsRecalculateCPRDataSuppressed())
                    {
                        CprAlgorithm.RecalculateCPRData(report);
                    }

                    if (report.Type != ReportType.REPORT_TYPE_TRUE_CPR)
                    {
                        CprAlgorithm.LimitCPRReportDuration(report);
                    }
                    else
                    {
                        // CorrectReport is called before the OR, so every TrueCPR report is
                        // corrected even after the flag is already true.
                        hasTruecprCPRData = TrueCPRReportCorrector.CorrectReport(report) || hasTruecprCPRData;
                    }
                }

                if (report.Type == ReportType.REPORT_TYPE_AUDIT)
                {
                    AudioReportCorrector.CorrectAudioReport(report);
                    report.ParentDevicePatientRecord.Reports.Sort();
                }
            }

            if (hasTruecprCPRData)
            {
                TrueCPRReportCorrector.CorrectDevecePatientRecords(caseEntity);
            }

            EcgFilteringHelper.DeleteFilteredReports(caseEntity);
        }

        private static bool IsRecalculateCPRDataSuppressed()
        {
            var res = false;
            DebugHelper.LogExceptions(() =>
                                          {
                                              // A missing setting, or any text that
                                              // Boolean.TryParse rejects, leaves res false. "true"
                                              // is accepted in any letter case.
                                              string recalculateCPRDataString = ConfigurationManager.AppSettings[
                                                  "ObroRo.CodeStat.IncomingDataProcessor.DataCorrection.IsRecalculateCPRDataSuppressed"
                                                  ];
                                              Boolean.TryParse(recalculateCPRDataString, out res);
                                          });
            Thread.MemoryBarrier();
            return res;
        }

    }
}
