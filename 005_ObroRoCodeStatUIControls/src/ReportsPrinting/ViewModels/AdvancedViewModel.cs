/*
 * A case reports settings section built on CaseReportsSettingsViewModel. It hands the UI settings,
 * root context, case and the print and preview callbacks to the base, takes its title from the
 * advanced-section string, and stores the printer selection view model it is given in the
 * inherited PrinterSelectionViewModel property.
 */
using System.Windows;
using System.Windows.Markup;
using ObroRo.CodeStat.UI.Controls.ReportsPrinting.Resources;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStat.Reports.PrinterSelection.ViewModels;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CodeStat.UI.Controls.ReportsPrinting.Views;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Utils;

namespace ObroRo.CodeStat.UI.Controls.ReportsPrinting.ViewModels
{
    public class AdvancedViewModel : CaseReportsSettingsViewModel
	{
	    /// <summary>
	    /// printerSelectionViewModel is not passed to the base constructor. It is assigned only
	    /// after base construction has finished.
	    /// </summary>
	    public AdvancedViewModel(UIPropertyBag uiSettings, IRootContext rootContext, ICaseEntity caseEntity, PrinterSelectionViewModel printerSelectionViewModel, System.Action<ReportSettingsViewModelBase> print, System.Action<ReportSettingsViewModelBase, System.Action> preview)
            : base(uiSettings, rootContext, caseEntity, print, preview)
        {
            DisplayName = LocalizableReportsPrintingStrings.WaveformReportsAdvancedSection;
            PrinterSelectionViewModel = printerSelectionViewModel;
        }
	}
}
