/*
 * View model for the response summary report settings dialog. It keeps two optional reference
 * times, call receipt and vehicle dispatch, stored through the UI settings bag. It also exposes
 * two read-only labels whose wording depends on whether the repository session uses file case
 * storage. Printing is allowed only when preview is allowed too.
 */
using System;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.ReportsPrinting.Resources;
using ObroRo.CodeStatDataModel;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.ReportsPrinting.ViewModels
{
	public class ResponseSummaryReportSettingsViewModel : ReportSettingsViewModelBase
	{
		private DateTime? _callReceiptTime;
		private DateTime? _vehicleDispatchTime;
		private string _callReceiptToEventLabel;
		private string _vehicleDispatchToEventLabel;

		public ResponseSummaryReportSettingsViewModel(IRepositorySession repositorySession, UIPropertyBag uiSettings, IRootContext rootContext, Action<ReportSettingsViewModelBase> print, Action<ReportSettingsViewModelBase, Action> preview)
			: base(uiSettings, rootContext, print, preview)
		{
			DisplayName = LocalizableReportsPrintingStrings.ResponseDataReportsDialogCaption;
			// Binding happens before the labels are set. The labels carry no binding attribute and
			// are recomputed from the storage type on every construction.
			UISettings.Bind(this, true);


			// File storage gets the plain call receipt label, and any other storage type gets the
			// call-receipt-to-team-arrival wording; the dispatch label below follows the same
			// rule.
			CallReceiptToEvent = repositorySession.StorageType == CaseStorageType.CaseStorageFile ? 
				LocalizableReportsPrintingStrings.ResponseDataReportsCallReceiptLabel : 
				LocalizableReportsPrintingStrings.ResponseDataReportsCallReceiptToTeamArrivalLabel;
			
			VehicleDispatchToEvent = repositorySession.StorageType == CaseStorageType.CaseStorageFile ?
				LocalizableReportsPrintingStrings.ResponseDataReportsVehicleDispatchLabel :
				LocalizableReportsPrintingStrings.ResponseDataReportsVehicleToTeamArrivalLabel;

		}

		/// <summary>
		/// The bag default is a time-only string, while the property itself still accepts null.
		/// </summary>
		[BoundWithUIPropertyBag(DefaultValue = "00:00:00")]
		public DateTime? CallReceiptTime
		{
			get
			{
				return _callReceiptTime;
			}
			set
			{
				ChangeNullableProperty("CallReceiptTime", ref _callReceiptTime, value);
			}
		}

		[BoundWithUIPropertyBag(DefaultValue = "00:00:00")]
		public DateTime? VehicleDispatchTime
		{
			get
			{
				return _vehicleDispatchTime;
			}
			set
			{
				ChangeNullableProperty("VehicleDispatchTime", ref _vehicleDispatchTime, value);
			}
		}

		public string CallReceiptToEvent
		{
			get
			{
				return _callReceiptToEventLabel;
			}
			private set
			{
				ChangeRefProperty("CallReceiptToEvent", ref _callReceiptToEventLabel, value);
			}
		}

		public string VehicleDispatchToEvent
		{
			get
			{
				return _vehicleDispatchToEventLabel;
			}
			private set 
			{
				ChangeRefProperty("VehicleDispatchToEvent", ref _vehicleDispatchToEventLabel, value);
			}
		}

		protected override bool CanPrint()
		{
			// The base check runs only when preview is allowed, because && stops at the first
			// false operand.
			return CanPrintPreview() && base.CanPrint();
		}
	}
}
