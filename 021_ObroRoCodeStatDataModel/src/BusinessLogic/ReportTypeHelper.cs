/*
 * Classifies ReportType values into groups through extension methods, and checks whether any
 * report in a case points to a device holding user-test logs.
 */
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.BusinessLogic
{
	public static class ReportTypeHelper
	{
		public static bool IsContinuousCompleteReport(this ReportType reportType)
		{
			// The complete group has exactly two members: the continuous complete type and
			// REPORT_TYPE_TYPE85.
			return reportType == ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE
				|| reportType == ReportType.REPORT_TYPE_TYPE85;
		}

		/// <summary>
		/// The summary group is a superset of the complete group: both complete types plus
		/// REPORT_TYPE_CONTINUOUS_SUMMARY.
		/// </summary>
		public static bool IsContinuousSummaryReport(this ReportType reportType)
		{
			return IsContinuousCompleteReport(reportType)
				|| reportType == ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY;
		}

		public static bool IsStaticReport(this ReportType reportType)
		{
			return reportType == ReportType.REPORT_TYPE_SHOCK
				|| reportType == ReportType.REPORT_TYPE_PACE
				|| reportType == ReportType.REPORT_TYPE_ANALYSIS
				|| reportType == ReportType.REPORT_TYPE_CHECK_PATIENT
				|| reportType == ReportType.REPORT_TYPE_ALARM
				|| reportType == ReportType.REPORT_TYPE_PRINTER
				|| reportType == ReportType.REPORT_TYPE_ANNOTATION
				|| reportType == ReportType.REPORT_TYPE_INITIAL_RHYTHM
				|| reportType == ReportType.REPORT_TYPE_ANALYSIS_END;
		}

		public static bool IsTestLogReport(this ReportType reportType)
		{
			return reportType == ReportType.REPORT_TYPE_TEST_LOG
				|| reportType == ReportType.REPORT_TYPE_TRUE_CPR_SYSTEM;
		}

		/// <summary>
		/// Returns true if at least one device log of a report in the specified case
		/// is a user test.
		/// </summary>
		public static bool ContainsTestLogReport(ICaseEntity caseEntity)
		{
			// Walks every record and every report, skipping reports whose episode reference is
			// null, and returns at the first matching log; a case with no records yields false.
			foreach (IDevicePatientRecordEntity devicePatientRecord in caseEntity.DevicePatientRecords)
			{
				foreach (IReportEntity reportEntity in devicePatientRecord.Reports)
				{
					IDeviceEpisodeReference deviceEpisodeReference =
						reportEntity.CreateDeviceEpisodeReference();
					if (deviceEpisodeReference != null)
					{
						if (deviceEpisodeReference.Value.Device()
							.DeviceLogs()
							.Cast<ILNDeviceLog>()
							.Any(lnDeviceLog =>
								lnDeviceLog.Type == LogType.UserTestSuccess ||
								lnDeviceLog.Type == LogType.UserTestFail ||
								lnDeviceLog.Type == LogType.UserTestAbort ||
								lnDeviceLog.Type == LogType.UserTestTimeOut))
						{
							return true;
						}
					}
				}
			}

			return false;
		}
	}
}
