namespace ObroRo.CodeStat.UI.Controls.ReportsPrinting.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using CodeStat.Presentation.Core;
    using CodeStat.Reports.PrinterSelection.ViewModels;
    using CodeStatDataModel.Entities.Abstract;
    using Common.Presentation.UISettings;

    /// <summary>
    /// Case view reports settings view model.
    /// </summary>
    public class CaseViewReportsSettingsViewModel : ChildAsyncViewModel, IBlockingPopup
    {
        private readonly UIPropertyBag _uiSettings;
        private int _selectedReportSection;

        /// <summary>
        /// Initializes a new instance of <see cref="CaseViewReportsSettingsViewModel"/> class.
        /// </summary>
        /// <param name="uiSettings">The UI settings.</param>
        /// <param name="rootContext">The root context.</param>
        /// <param name="caseEntity">The case.</param>
        /// <param name="print">The callback to print report.</param>
        /// <param name="preview">The callback to preview report.</param>
        public CaseViewReportsSettingsViewModel(UIPropertyBag uiSettings, IRootContext rootContext, ICaseEntity caseEntity, Action<ReportSettingsViewModelBase> print, Action<ReportSettingsViewModelBase, Action> preview)
            : base(rootContext)
        {
            // This must fail before use, because the sub-bags and Bind below both read uiSettings.
            if (uiSettings == null)
            {
                throw new ArgumentNullException("uiSettings");
            }

            _uiSettings = uiSettings;

            this.DisplayName = Resources.LocalizableReportsPrintingStrings.WaveformReportsDialogCaption;

            // One instance is passed to both sections, so they share a single printer choice.
            this.PrinterSelectionViewModel = new PrinterSelectionViewModel();

            // SelectedReportSection indexes this list: 0 is QuickReport and 1 is Advanced. The
            // default "0" opens the quick report.
            this.WaveformReportsSections = new ObservableCollection<ReportSettingsViewModelBase>
            {
                new QuickReportViewModel(uiSettings.CreateSubBag("QuickReport"), rootContext, caseEntity, this.PrinterSelectionViewModel, print, preview),
                new AdvancedViewModel(uiSettings.CreateSubBag("Advanced"), rootContext, caseEntity, this.PrinterSelectionViewModel, print, preview)
            };

            // This runs last, after the sections and printer selection exist, so bound values such
            // as SelectedReportSection are applied to a fully built object.
            this.UISettings.Bind(this, true);
        }

        /// <summary>
        /// Gets the waveform reports sections.
        /// </summary>
        public ObservableCollection<ReportSettingsViewModelBase> WaveformReportsSections { get; private set; }

        /// <summary>
        /// Gets the UI settings.
        /// </summary>
        public UIPropertyBag UISettings
        {
            get { return _uiSettings; }
        }

        /// <summary>
        /// Gets or sets the index of the selected sample report section.
        /// </summary>
        [BoundWithUIPropertyBag(DefaultValue = "0")]
        public int SelectedReportSection
        {
            get { return _selectedReportSection; }

            set
            {
                // The name string must match the property exactly, or bound listeners miss the
                // change.
                this.ChangeValueProperty("SelectedReportSection", ref _selectedReportSection, value);
            }
        }

        /// <summary>
        /// Gets the printer selection.
        /// </summary>
        public PrinterSelectionViewModel PrinterSelectionViewModel { get; private set; }

        /// <inheritdoc />
        void IBlockingPopup.PopupActivated()
        {
            // ignored
        }

        /// <inheritdoc />
        public bool TryClose()
        {
            // This always refuses, so closing is never accepted through this call.
            return false;
        }
    }
}
