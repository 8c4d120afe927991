/*
 * Builds the merge actions for one pair of reports taken from the two cases. The sequence is lazy:
 * it first yields the fields ProcessEntity produces for report type, status and audio flag. It
 * then yields an internal action that calls MergeReports with a device episode comparison, and
 * finally the result of ProcessCpr for the pair. These actions share one target report resolver,
 * which picks or creates the report for whichever case is passed in and caches that choice.
 */
using System;
using System.Collections.Generic;
using ObroRo.CodeStat.CaseMerge.Actions;
using ObroRo.CodeStat.CaseMerge.Actions.Abstract;
using ObroRo.CodeStat.CaseMerge.Resources;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.CSS.ToolBox;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.CaseMerge
{
   public static partial class CaseMergeManager
   {
      private static IEnumerable<IMergeAction> ProcessEveryCprField(
         Func<ICaseEntity, IDevicePatientRecordEntity> targetDprGetter,
         IReportEntity report1, IReportEntity report2,
         IEnumerable<Tuple<IReportEntity, IReportEntity>> pairedReports,
         Dictionary<ReferencingEntityId, ReferencingEntityId> entityIdMap)
      {
         // Category label shared by all fields from this report pair, built from report1's label.
         string category = String.Format(LocalizableStrings.CategoryReportFormatString, report1.GetLabel());

         // Cached target report captured by all closures below; it is resolved on the first call
         // and reused afterwards, whatever case is passed later.
         IReportEntity targetReport = null;
         Func<ICaseEntity, IReportEntity> targetReportGetter = c => 
         {
            if (targetReport == null)
            {
               // When the target is the case owning report1, that report is reused instead of a
               // new one being created; the same holds for report2.
               if (ReferenceEquals(c, report1.ParentDevicePatientRecord.ParentCase))
               {
                  targetReport = report1;
               }
               else if (ReferenceEquals(c, report2.ParentDevicePatientRecord.ParentCase))
               {
                  targetReport = report2;
               }
               else
               {
                  // Otherwise a new report of report1's type is created under the target's device
                  // patient record.
                  targetReport = targetDprGetter(c).Reports.CreateNew(report1.Type);
               }
            }

            return targetReport;
         };

         var fields = ProcessEntity<IReportEntity>(category, report1, report2, targetReportGetter, false,
            ReflectionHelper.GetProperty((IReportEntity x) => x.Type),
            ReflectionHelper.GetProperty((IReportEntity x) => x.Status),
            ReflectionHelper.GetProperty((IReportEntity x) => x.HasAudio));
         foreach (ICaseField field in fields)
         {
            yield return field;
         }

         // Because of yield, this comparison runs only when enumeration gets past the fields; both
         // episode references are disposed straight after it, and only the result is captured.
         ComparisonResult comparisonResult;
         using (IDeviceEpisodeReference deviceEpisodeReference1 = report1.CreateDeviceEpisodeReference())
         using (IDeviceEpisodeReference deviceEpisodeReference2 = report2.CreateDeviceEpisodeReference())
         {
            comparisonResult = CompareDeviceEpisodes(deviceEpisodeReference1.Value, deviceEpisodeReference2.Value);
         }

         // The boolean passed is true only when the comparison favours the first case.
         yield return new InternalMergeAction(
            c => MergeReports(targetReportGetter(c), report1, report2, comparisonResult, entityIdMap),
            comparisonResult == ComparisonResult.FirstCasePrioritized);

         yield return ProcessCpr(category, targetReportGetter, report1, report2, pairedReports, entityIdMap);
      }
   }
}
