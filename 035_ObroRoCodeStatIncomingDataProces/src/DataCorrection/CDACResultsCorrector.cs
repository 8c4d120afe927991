using System;
using System.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStat.IncomingDataProcessor.Resources;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;

namespace ObroRo.CodeStat.IncomingDataProcessor.DataCorrection
{
    /// <summary>
    /// Converts CVDAC results below algorithm version 4 to the version 4 layout and records one
    /// case comment for all converted reports.
    /// </summary>
    internal class CDACResultsCorrector : ICaseProcessor
    {
        #region ICaseProcessor implementation

        /// <summary>
        /// Updates case data for typical external data scenarios.
        /// </summary>
        public void ProcessCase(ICaseEntity caseEntity)
        {
            /***** 1.0.* case data -> 2.0.* data conversion *****/
            string strCurrentCaseComment = string.Empty;
            // Comment text from every report is collected, so at most one comment is added per
            // case.
            foreach (IDevicePatientRecordEntity dpr in caseEntity.DevicePatientRecords)
            {
                //  - loop over the reports
                foreach (IReportEntity reportEntity in dpr.Reports.Where(r => r.HasCPRData && r.CPRData.HasCVDACResult ))
                    CorrectReportResults(reportEntity, ref strCurrentCaseComment);
            }
            
            // Nothing converted means no comment is added.
            if (!string.IsNullOrEmpty(strCurrentCaseComment))
                AddCDACCorrectionComment(strCurrentCaseComment, caseEntity.Comments);

        }

        #endregion

        /// <summary>
        ///  Correct the 1.0.* CVDAC CPR Event<->Marker mismatch for the case. Case report data v4 and higher is correct, no action needed
        /// </summary>
        /// <param name="reportEntity">Conversion may modify this entity.</param>
        /// <param name="strCurrentCaseComment">Comments are appended to this string.</param>
       private static void CorrectReportResults (IReportEntity reportEntity, ref string strCurrentCaseComment)
        {
            ICVDACResultEntity cdacResult = reportEntity.CPRData.CVDACResult;
            int cdacAlgorithmVersion = cdacResult.CDACAlgorithmVersion;
            // Version 4 and higher is left alone; failed results or a zero sample rate are also
            // skipped and keep their old version.
            if (cdacAlgorithmVersion < 4)
            {
                bool needCDACEventsUpdate = !cdacResult.IsCDACFailed && cdacResult.SampleRateHz > 0;
                if (needCDACEventsUpdate)
                    UpdateCDACEventsToVer4(reportEntity, ref strCurrentCaseComment);   // updates cdacResult, reSaves it
            }
        }

        /// <summary>
        /// Convert the 1.0.* CDACResults to 2.0.*+ format by moving all CVDAC Event flags to the CPR Results (Markers) flags bit.
        /// Some events during the conversion may be logically incompatible. 
        /// Results where the event truly took place are preferred over the conflicting events which may not have been present.
        /// </summary>
        private static void UpdateCDACEventsToVer4 (IReportEntity reportEntity, ref string strCurrentCaseComment)
        {
            ICPRSamplePointsEntity samplePoints = reportEntity.CPRData.CVDACResult.CPRSamplePoints;
            // Every flag is copied with its event types reset to NoEvent; non-default events
            // are merged back below.
            CPRSamplePointFlags[] newFlags = samplePoints.Select(f => f.GetCopyWithChangedCType(CPREventCType.NoEvent).GetCopyWithChangedVType(CPREventVType.NoEvent) ).ToArray();

            double rateSec = samplePoints.RatePerSec;
            double zeroTime = samplePoints.SampleZeroDateTime.ToOADate();
            
            // Samples whose types are already the defaults add nothing to the merge and are
            // skipped.
            for (int i = samplePoints.Count - 1; i >= 0 ; --i)
            {
                if (samplePoints[i].ExtractEventCType() == CPREventCType.NoEvent && samplePoints[i].ExtractEventVType() == CPREventVType.NoEvent)
                    continue;
                // probably the low sampling rate (1Hz) used in "CPR_Cv5_3_140520FS_PrivateWas2_0_8" so it may skip even seconds. Restore in the new format whatever seconds possible, not wasting the space.
                double time = zeroTime + (double) i / (((int)Math.Round(rateSec, 0 )) * 86400);
                // Index = round(i * rate / round(rate)). Example: rate 0.6 rounds to 1, so i = 5
                // gives index 3; rate 1.4 and i = 9 give 13, past the array end.
                int index = (int)Math.Round((time - zeroTime) * rateSec * 86400, 0);
                // Grows the array when the rescaled index lies past its end.
                if (  index >= newFlags.Length )
                    Array.Resize(ref newFlags, index + 1);
                // Merges into the flags already present, since several old samples can map to one
                // index.
                newFlags[index] = CPRSamplePointFlagsHelper.Merge(newFlags[index], samplePoints[i]);
            }
            //Save the converted results back to the report
            reportEntity.CPRData.CVDACResult.CPRSamplePoints.Load(newFlags);
            int oldVer = reportEntity.CPRData.CVDACResult.CDACAlgorithmVersion;
            // Marking version 4 makes a later pass skip this result.
            reportEntity.CPRData.CVDACResult.CDACAlgorithmVersion = 4;
            strCurrentCaseComment += string.Format(LocalizableStrings.CdacEventsCorrectedComment, oldVer);
            strCurrentCaseComment += Environment.NewLine;
        }

        private static void   AddCDACCorrectionComment (string comment, ICaseCommentList comments)
        {
            ICaseCommentEntity cmt = comments.CreateNew();
            // Local time; the product name stands in as the user name.
            cmt.DateTime = DateTime.Now;
            cmt.UserName = ApplicationWideServices.Lookup<IProductInfoService>().ProductName;
            cmt.CommentText = comment;
        }
    }
}
