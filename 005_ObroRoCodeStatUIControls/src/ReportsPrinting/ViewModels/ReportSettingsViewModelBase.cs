/*
 * Base view model for a print settings popup offering print, preview and cancel commands. Print
 * and cancel each set a finished flag and raise PopupClosed, after which neither can run again;
 * print then hands this view model to the print callback. Preview leaves the popup open and passes
 * the printer selection's Update method to the preview callback.
 */
using System;
using System.Windows.Input;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CodeStat.Reports.PrinterSelection.ViewModels;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.UISettings;

namespace ObroRo.CodeStat.UI.Controls.ReportsPrinting.ViewModels
{
    public abstract class ReportSettingsViewModelBase : ChildAsyncViewModel, IBlockingPopup    
    {
        private readonly UIPropertyBag _uiSettings;
        private readonly Action<ReportSettingsViewModelBase> _print;
        private readonly Action<ReportSettingsViewModelBase, Action> _preview;

        private DelegateCommand _printCommand;
        private DelegateCommand _printPreviewCommand;
        private DelegateCommand _cancelCommand;

        /// <summary>
        /// Settings, print and preview are all required; the printer selection view model is
        /// created here and derived classes may replace it.
        /// </summary>
        protected ReportSettingsViewModelBase(
            UIPropertyBag uiSettings,
            IRootContext rootContext,
            Action<ReportSettingsViewModelBase> print,
            Action<ReportSettingsViewModelBase, Action> preview)
            : base(rootContext)
        { 
            if (uiSettings == null)
            {
                throw new ArgumentNullException("uiSettings");
            }
            if (print == null)
            {
                throw new ArgumentNullException("print");
            }
            if (preview == null)
            {
                throw new ArgumentNullException("preview");
            }

            _uiSettings = uiSettings;
            _print = print;
            _preview = preview;

            PrinterSelectionViewModel = new PrinterSelectionViewModel();
        }       

        #region Print command

        public ICommand PrintCommand
        {
            get
            {
                // Each command is created on first access and cached, and its action runs through
                // HandleExceptions.
                return _printCommand ?? (_printCommand = new DelegateCommand(
                    () => HandleExceptions(Print), CanPrint));
            }
        }

        /// <summary>
        /// Printing needs the popup still open and no error on the printer selection.
        /// </summary>
        protected virtual bool CanPrint()
        {
            return !IsWorkingWithPopupFinished && PrinterSelectionViewModel.IsErrorEmpty;
        }

        private void Print()
        {
            // The guard repeats the can-execute check, so a stale command invocation throws
            // instead of printing twice.
            if (!CanPrint())
            {
                throw new InvalidOperationException();
            }

            // The flag is set and the close event raised before the print callback runs, so
            // listeners learn of the close before printing starts.
            IsWorkingWithPopupFinished = true;
            InvokePopupClosed();
            _print(this);            
        }

        #endregion

        #region Print preview command

        public ICommand PrintPreviewCommand
        {
            get
            {
                return _printPreviewCommand ?? (_printPreviewCommand = new DelegateCommand(
                    () => HandleExceptions(PrintPreview), CanPrintPreview));
            }
        }

        /// <summary>
        /// Preview is blocked only when a blocking popup is showing and background tasks are
        /// running at the same time.
        /// </summary>
        protected virtual bool CanPrintPreview()
        {
            return !RootContext.HasBlockingPopup || !AsyncTaskManager.HasRunningTasks;
        }

        private void PrintPreview()
        {
            if (!CanPrintPreview())
            {
                throw new InvalidOperationException();
            }

            // Update is passed as a delegate rather than called, so the preview callback decides
            // when to run it.
            _preview(this, PrinterSelectionViewModel.Update);            
        }        

        #endregion
   
        #region Cancel command

        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = new DelegateCommand(
                    () => HandleExceptions(RequestCancel), CanCancel));
            }
        }

        private bool CanCancel()
        {
            return !IsWorkingWithPopupFinished;
        }

        private void RequestCancel()
        {
            if (!CanCancel())
            {
                throw new InvalidOperationException();
            }

            IsWorkingWithPopupFinished = true;
            InvokePopupClosed();
        }

        #endregion
        
        public event EventHandler PopupClosed;
        
        protected void InvokePopupClosed()
        {
            EventHandler popupClosed = PopupClosed;
            if (popupClosed != null)
            {
                popupClosed(this, EventArgs.Empty);
            }
        }
        public PrinterSelectionViewModel PrinterSelectionViewModel { get; protected set; }

        /// <summary>
        /// Read from the application-wide printing settings service on every access, not cached.
        /// </summary>
        public bool IsPrintersAvailable
        {
            get { return ApplicationWideServices.Lookup<IPrintingSettingsService>().IsPrintersAvailable; }
        }

        protected bool IsWorkingWithPopupFinished { get; set; }

        public UIPropertyBag UISettings
        {
            get { return _uiSettings; }
        }

        void IBlockingPopup.PopupActivated()
        {
        }

        /// <summary>
        /// Returns false once print or cancel has finished the popup; otherwise cancels it and
        /// returns true.
        /// </summary>
        public bool TryClose()
        {
            if (CanCancel())
            {
                RequestCancel();
                return true;
            }

            return false;
        }
    }
}
