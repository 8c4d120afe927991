using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.BusinessLogic
{
	public static class ReportTypeHelper
	{
		public static bool IsContinuousCompleteReport(ReportType reportType)
		{
			return reportType == ReportType.CPREvents
				|| reportType == ReportType.CPRAndShockEvents;
		}

		/// <summary>
		/// The summary group is a superset of the complete group: both complete types plus
		/// CPRSessions.
		/// </summary>
		public static bool IsContinuousSummaryReport(ReportType reportType)
		{
			return IsContinuousCompleteReport(reportType)
				|| reportType == ReportType.CPRSessions;
		}

		public static bool IsStaticReport(ReportType reportType)
		{
			return reportType == ReportType.Config
				|| reportType == ReportType.TherapyPrescriptionSettings
				|| reportType == ReportType.CaseSummary
				|| reportType == ReportType.List
				|| reportType == ReportType.Unit
				|| reportType == ReportType.Graph
				|| reportType == ReportType.ECGCharts
				|| reportType == ReportType.Environment
				|| reportType == ReportType.Diagnostics;
		}

		public static bool IsTestLogReport(ReportType reportType)
		{
			return reportType == ReportType.TestLog
				|| reportType == ReportType.SystemTestResults;
		}

		/// <summary>
		/// Returns true if at least one device log of a report in the specified case
		/// is a user test.
		/// </summary>
		public static bool ContainsTestLogReport(ICaseEntity caseEntity)
		{
			// Returns at the first report whose device holds a user test log. A null case throws
			// when its records are read. A case with no records gives false.
			foreach (IDevicePatientRecordEntity devicePatientRecord in caseEntity.DevicePatientRecords)
			{
				foreach (IReportEntity reportEntity in devicePatientRecord.Reports)
				{
					IDeviceEpisodeReference deviceEpisodeReference =
						reportEntity.CreateDeviceEpisodeReference();
					// Reports that yield no device episode reference are skipped, not treated as a
					// match.
					if (deviceEpisodeReference != null)
					{
						// Only the four user test outcomes count. Any other log type on the device
						// does not make this true.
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
