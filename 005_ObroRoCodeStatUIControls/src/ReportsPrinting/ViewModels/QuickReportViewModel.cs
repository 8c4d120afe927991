/*
 * View model for the quick report section, where the user picks which of three reports to print or
 * preview: current report, event log and test log. The constructor first decides whether the case
 * has a test log, then binds the three checkbox properties to stored UI settings, then adjusts the
 * restored values. The print and preview commands are enabled only while at least one report is
 * checked.
 */
using System.Linq;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.Reports.PrinterSelection.ViewModels;
using ObroRo.CodeStat.UI.Controls.ReportsPrinting.Resources;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStat.UI.Controls.ReportsPrinting.ViewModels
{
    public class QuickReportViewModel : ReportSettingsViewModelBase
    {
        /// <summary>
        /// Fixed at construction from the case's reports; the view can read it through
        /// IsTestLogEnabled.
        /// </summary>
        private readonly bool _isTestLogEnabled;
        private bool _currentReport;
        private bool _eventLog;
        private bool _testLog;
        private bool _isCurrentReportPrintable;

        public QuickReportViewModel(UIPropertyBag uiSettings, IRootContext rootContext, ICaseEntity caseEntity, PrinterSelectionViewModel printerSelectionViewModel, System.Action<ReportSettingsViewModelBase> print, System.Action<ReportSettingsViewModelBase, System.Action> preview)
            : base(uiSettings, rootContext, print, preview)
        {
            DisplayName = LocalizableReportsPrintingStrings.WaveformReportsQuickReportSection;
            // This is computed before binding so the check below can act on the values that
            // binding restores.
            _isTestLogEnabled = DoesCaseContainTestLogReport(caseEntity);

            UISettings.Bind(this, true);

            // This runs after Bind, so it overrides a stored true when the case has no test log.
            if (!_isTestLogEnabled)
            {
                //Don't remember state if the test log is not available
                TestLog = false;
            }

            PrinterSelectionViewModel = printerSelectionViewModel;
        	// This is set after binding, so the setter below can overwrite the CurrentReport value
        	// that binding restored.
        	IsCurrentReportPrintable = true;
        }

        [BoundWithUIPropertyBag(DefaultValue = "false")]
        public bool CurrentReport
        {
            get { return _currentReport; }
            set { ChangeValueProperty("CurrentReport", ref _currentReport, value); }
        }

        [BoundWithUIPropertyBag(DefaultValue = "false")]
        public bool EventLog
        {
            get { return _eventLog; }
            set { ChangeValueProperty("EventLog", ref _eventLog, value); }
        }

        [BoundWithUIPropertyBag(DefaultValue = "false")]
        public bool TestLog
        {
            get { return _testLog; }
            set { ChangeValueProperty("TestLog", ref _testLog, value); }
        }

        public bool IsTestLogEnabled
        {
            get { return _isTestLogEnabled; }
        }

        public bool IsCurrentReportPrintable
        {
            get { return _isCurrentReportPrintable; }
            set
            {
                // CurrentReport follows the new value only when this call returns true.
                if(ChangeValueProperty("IsCurrentReportPrintable", ref _isCurrentReportPrintable, value))
                {
                	CurrentReport = value;
                } 
            }
        }

        protected override bool CanPrint()
        {
            // Printing needs everything preview needs, plus a printer selection with no error.
            return CanPrintPreview() && base.CanPrint() && PrinterSelectionViewModel.IsErrorEmpty;
        }

        protected override bool CanPrintPreview()
        {
            // At least one of the three reports must be checked.
            return (CurrentReport || EventLog || TestLog) && base.CanPrintPreview();

        }

        private static bool DoesCaseContainTestLogReport(ICaseEntity caseEntity)
        {
            // Flattens every device patient record's reports into one sequence and stops at the
            // first test log report type.
            bool containTestLog = caseEntity.DevicePatientRecords.SelectMany(dpr => dpr.Reports, (dpr, report) => new
            {
                dpr,
                report
            }).Where(a => ReportTypeHelper.IsTestLogReport(a.report.Type))
                              .Select(a => a.report)
                              .Any();
            // If no record holds a test log report, the helper's check on the whole case decides.
            return containTestLog || ReportTypeHelper.ContainsTestLogReport(caseEntity);
        }
    }
}
