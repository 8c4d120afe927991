/*
 * Connects a bound Signal<bool> to report output. When the signal is set, the derived class builds
 * a Report, which is then previewed or printed with the application's default printer settings.
 * Binding a new PrintSignal moves the subscription from the old signal to the new one. In preview
 * mode, documents collect in a static list shared by all printers until NumberOfReportsToPreview
 * of them exist, and then they are shown together in one modal preview window. Print errors are
 * caught, shown to the user and logged.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows;
using ObroRo.CodeStat.Reports.Enumerations;
using ObroRo.CodeStat.Reports.PreviewWindow.ViewModels;
using ObroRo.CodeStat.Reports.PreviewWindow.Views;
using ObroRo.CodeStat.Reports.Reports.Abstract;
using ObroRo.CodeStat.Reports.Resources;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Common.Presentation.MVVMCore;

namespace ObroRo.CodeStat.Reports.WPFIntegration
{
    /// <summary>
    /// Base class for printing reports created from signal.
    /// </summary>
    public abstract class ReportPrinter : FrameworkElement
    {
        #region Members

        /// <summary>
        /// Identifies the NumberOfReportsToPreview dependency property.
        /// </summary>
        public static readonly DependencyProperty NumberOfReportsToPreviewProperty =
            DependencyProperty.Register("NumberOfReportsToPreview", typeof(int), typeof(ReportPrinter),
                new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the PrintSignal dependency property.
        /// </summary>
        public static readonly DependencyProperty PrintSignalProperty =
            DependencyProperty.Register("PrintSignal", typeof(Signal<bool>), typeof(ReportPrinter),
                new FrameworkPropertyMetadata(null, PrintSignalPropertyChanged));

        /// <summary>
        /// Identifies the DialogOwner dependency property.
        /// </summary>
        public static readonly DependencyProperty DialogOwnerProperty =
            DependencyProperty.Register("DialogOwner", typeof(Window), typeof(ReportPrinter),
                new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the PrintMode dependency property.
        /// </summary>
        public static readonly DependencyProperty PrintModeProperty =
            DependencyProperty.Register("PrintMode", typeof(PrintMode), typeof(ReportPrinter),
                new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Full collection of previewing documents.
        /// </summary>
        private static readonly List<PrintDocument> PrintDocuments = new List<PrintDocument>();

        /// <summary>
        /// Built once in the constructor so the same delegate instance can later be removed from an
        /// old signal; a newly built delegate would not match the one that was added.
        /// </summary>
        private readonly EventHandler _printSignalSetWeakHandler;

        #endregion

        #region Properties

        /// <summary>
        /// Number of reports to preview.
        /// Used by report preview dialog to determine when the reports are fully accumulated (equal to NumberOfReportsToPreview).
        /// </summary>
        public int NumberOfReportsToPreview
        {
            get { return (int)GetValue(NumberOfReportsToPreviewProperty); }
            set { SetValue(NumberOfReportsToPreviewProperty, value); }
        }

        /// <summary>
        /// Gets or sets print mode.
        /// </summary>
        public PrintMode PrintMode
        {
            get { return (PrintMode)GetValue(PrintModeProperty); }
            set { SetValue(PrintModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets dialog print signal.
        /// </summary>
        public Signal<bool> PrintSignal
        {
            get { return (Signal<bool>)GetValue(PrintSignalProperty); }
            set { SetValue(PrintSignalProperty, value); }
        }

        /// <summary>
        /// Gets or sets dialog owner window.
        /// </summary>
        public Window DialogOwner
        {
            get { return (Window)GetValue(DialogOwnerProperty); }
            set { SetValue(DialogOwnerProperty, value); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="ReportPrinter"/>.
        /// </summary>
        protected ReportPrinter()
        {
            _printSignalSetWeakHandler = new EventHandler(OnSignalSet).AsWeakHandler(this);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called when a signal has been set; creates the report to print.
        /// </summary>
        protected abstract Report OnSignalSet();

        /// <summary>
        /// Detaches from the previous signal before attaching to the new one, so a printer whose
        /// binding changes does not react to both. Either argument may be null when the property is
        /// first set or cleared.
        /// </summary>
        private void SignalChanged(Signal<bool> oldState, Signal<bool> newState)
        {
            if (oldState != null)
            {
                oldState.SignalSet -= _printSignalSetWeakHandler;
            }

            if (newState != null)
            {
                newState.SignalSet += _printSignalSetWeakHandler;
            }
        }

        private static void PrintSignalPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Setting the same signal again would otherwise remove and re-add the handler; this
            // check skips that.
            if (ReferenceEquals(e.OldValue, e.NewValue))
            {
                return;
            }

            var reportPrinter = (ReportPrinter)d;
            reportPrinter.SignalChanged((Signal<bool>)e.OldValue, (Signal<bool>)e.NewValue);
        }

        /// <summary>
        /// Runs the action and turns any exception into an error status message and a log entry, so
        /// a failed print does not propagate. It is also handed to the preview view model for the
        /// prints started from the preview window.
        /// </summary>
        private static void ExceptionHandler(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                var userInteractionService = ApplicationWideServices.Lookup<IUserInteractionService>();
                userInteractionService.DisplayStatus(
                    LocalizableStrings.PrintFailed,
                    MessageBoxImage.Error);

                var eventLoggingService = ApplicationWideServices.Lookup<IEventLoggingService>();
                eventLoggingService.EventLogger.LogError(exception, LogCategory.Error);
            }
        }

        /// <summary>
        /// Handles signal set messages.
        /// </summary>
        private void OnSignalSet(object sender, EventArgs e)
        {
            // The sender is the signal that was set; it is reset at the end of this method.
            var signal = (Signal<bool>)sender;
            var printMode = PrintMode;
            var numberOfReportsToPreview = NumberOfReportsToPreview;
            // Copies is saved here and written back after preview or print, so any change to the
            // default settings' copy count made during that work is undone.
            var printerSettings = ApplicationWideServices.Lookup<IPrintingSettingsService>().DefaultApplicationPrinterSettings;
            var copies = printerSettings.Copies;

            var report = OnSignalSet();
            if (report == null)
            {
                throw new ArgumentException("report");
            }

            if (printMode == PrintMode.Preview)
            {
                var printDocument = report.Preview(printerSettings);
                // Documents accumulate across calls and across printer instances. For example,
                // with NumberOfReportsToPreview set to 3, the first two signals only add a
                // document, and the third makes Count 3 and opens the window with all three. A
                // null document, or a count of zero or less, adds nothing.
                if (printDocument != null && numberOfReportsToPreview > 0)
                {
                    PrintDocuments.Add(printDocument);
                    if (PrintDocuments.Count == numberOfReportsToPreview)
                    {
                        using (var viewModel = new ReportsPreviewWindowViewModel(PrintDocuments, ExceptionHandler))
                        {
                            // The window's owner is the application's main window when an
                            // application exists, and none otherwise.
                            var currentWindow = Application.Current != null ? Application.Current.MainWindow : null;
                            var reportsPreviewWindow = new ReportsPreviewWindow
                            {
                                DataContext = viewModel,
                                Owner = currentWindow
                            };

                            // ShowDialog blocks until the window closes. Only then is the list
                            // cleared for the next batch, and the view model is disposed when the
                            // using block ends.
                            reportsPreviewWindow.ShowDialog();
                            PrintDocuments.Clear();
                        }
                    }
                }
            }
            else if (printMode == PrintMode.Print)
            {
                // Only printing goes through ExceptionHandler; exceptions from building or
                // previewing the report are not caught here.
                ExceptionHandler(() => report.Print(printMode, printerSettings));
            }

            printerSettings.Copies = copies;

            // Reached after both the preview and the print paths, including when a preview is
            // still waiting for more documents.
            signal.Reset(true);
        }

        #endregion
    }
}
