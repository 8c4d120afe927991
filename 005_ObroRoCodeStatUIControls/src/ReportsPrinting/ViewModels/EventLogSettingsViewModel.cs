/*
 * Settings view model for the event log report dialog: it sets the dialog caption and allows
 * printing only when preview is allowed and the base print check passes, in that order.
 */
using System;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.ReportsPrinting.Resources;

namespace ObroRo.CodeStat.UI.Controls.ReportsPrinting.ViewModels
{
	public class EventLogSettingsViewModel : ReportSettingsViewModelBase
	{
		public EventLogSettingsViewModel(UIPropertyBag uiSettings, IRootContext rootContext, Action<ReportSettingsViewModelBase> print, Action<ReportSettingsViewModelBase, Action> preview)
			: base(uiSettings, rootContext, print, preview)
		{
			DisplayName = LocalizableReportsPrintingStrings.EventLogReportDialogCaption;
		}
		protected override bool CanPrint()
		{
			return CanPrintPreview() && base.CanPrint();
		}
	}
}
