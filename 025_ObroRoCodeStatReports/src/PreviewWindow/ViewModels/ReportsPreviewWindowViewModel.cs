/*
 * Drives a print preview window over one or more print documents by wrapping each document as a
 * named option and keeping the selected one. It tracks a one-based current page and mirrors it
 * into a zero-based StartPage for the preview control. Paging moves by Columns pages at a time and
 * is clamped to 1..NumberOfPages. The indexer reports a missing, non-positive or too large page.
 * Printer choice and copy count live in a nested PrinterSelectionViewModel, whose error state
 * decides whether printing is allowed, and printing runs through the supplied exception handler.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Input;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CodeStat.Reports.PrinterSelection.ViewModels;
using ObroRo.CodeStat.Reports.Resources;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;

namespace ObroRo.CodeStat.Reports.PreviewWindow.ViewModels
{
    class ReportsPreviewWindowViewModel : ViewModelBase
    {
        private OptionViewModel<PrintDocument> _selectedPrintDocument;
        private int _numberOfPages;
        private int? _currentPageNumber;
        private int _columns;
        private int _startPage;
        private Action<Action> _exceptionHandler;
        private DelegateCommand _moveNextCommand;
        private DelegateCommand _moveBackCommand;
        private DelegateCommand _printCommand;
        private DelegateCommand _twoPagesCommand;

        private readonly List<OptionViewModel<PrintDocument>> _printDocuments =
            new List<OptionViewModel<PrintDocument>>();

        /// <summary>
        /// Setting CurrentPageNumber to 1 also sets StartPage to 0. With an empty documents
        /// sequence, SelectedPrintDocument stays null.
        /// </summary>
        public ReportsPreviewWindowViewModel(IEnumerable<PrintDocument> documents, Action<Action> exceptionHandler)
        {
            foreach (var document in documents)
            {
               _printDocuments.Add(new OptionViewModel<PrintDocument>(document.DocumentName, document));
            }

            CurrentPageNumber = 1;
            Columns = 1;

            SelectedPrintDocument = _printDocuments.FirstOrDefault();
            _exceptionHandler = exceptionHandler;

            // The copy count is seeded from the application-wide default printer settings, which
            // the nested view model writes back as the count is edited.
            PrinterSelectionViewModel = new PrinterSelectionViewModel(ApplicationWideServices.Lookup<IPrintingSettingsService>().DefaultApplicationPrinterSettings.Copies);
        }

        #region Properties

        [DependsOnProperty("NumberOfPages")]
        public string PageOfY
        {
            get
            {
                // With 5 pages this gives the LabelOf text, a space, then 5.
                return string.Format("{0} {1}", LocalizableStrings.LabelOf, NumberOfPages);
            }
        }

        public PrinterSelectionViewModel PrinterSelectionViewModel { get; private set; }

        public ICommand MoveNextCommand
        {
            get { return _moveNextCommand ?? (_moveNextCommand = new DelegateCommand(MoveToNextPage, CanMoveToNext)); }
        }

        public ICommand MoveBackCommand
        {
            get { return _moveBackCommand ?? (_moveBackCommand = new DelegateCommand(MoveToPreviousPage, CanMoveToPrevious)); }
        }

        private void MoveToNextPage()
        {
            // Jumps a whole row of Columns pages but stops at the last page. With 5 pages and
            // Columns 2, page 4 gives 6, which exceeds 5, so the page becomes 5; page 3 reaches 5
            // through the else branch. A null page fails the comparison and stays null through the
            // lifted addition.
            if (CurrentPageNumber + Columns > NumberOfPages && CurrentPageNumber.HasValue)
            {
                CurrentPageNumber = NumberOfPages;
            }
            else
            {
                CurrentPageNumber = CurrentPageNumber + Columns;
            }
        }

        private void MoveToPreviousPage()
        {
            // Mirror of the forward move: with Columns 2, page 2 gives 0, which is clamped to 1,
            // and page 5 gives 3.
            if (CurrentPageNumber - Columns <= 0 && CurrentPageNumber.HasValue)
            {
                CurrentPageNumber = 1;
            }
            else
            {
                CurrentPageNumber = CurrentPageNumber - Columns;
            }
        }

        private bool CanMoveToPrevious()
        {
            // Enabled only from page 2 onwards. A null page compares false here and in
            // CanMoveToNext, so both moves are disabled while the page is empty.
            return (CurrentPageNumber - 1) > 0;
        }

        private bool CanMoveToNext()
        {
            return (CurrentPageNumber + 1) <= NumberOfPages;
        }

        public ICommand PrintCommand
        {
            get { return _printCommand ?? (_printCommand = new DelegateCommand(() => { }, CanPrint)); }
        }

        private bool CanPrint()
        {
            // Printing is allowed only while the printer selection reports no validation error.
            return PrinterSelectionViewModel.IsErrorEmpty;
        }

        public ICommand TwoPagesCommand
        {
            get
            {
                return _twoPagesCommand ?? (_twoPagesCommand = new DelegateCommand(() => { }, CanHaveTwoPages));
            }
        }

        private bool CanHaveTwoPages()
        {
            return NumberOfPages > 1;
        }

        public List<OptionViewModel<PrintDocument>> PrintDocuments
        {
            get { return _printDocuments; }
        }

        public OptionViewModel<PrintDocument> SelectedPrintDocument
        {
            get
            {
                return _selectedPrintDocument;
            }
            set
            {
                ChangeRefProperty("SelectedPrintDocument", ref _selectedPrintDocument, value);
            }
        }

        public int Columns
        {
            get
            {
                return _columns;
            }
            set
            {
                ChangeValueProperty("Columns", ref _columns, value);
            }
        }

        public int StartPage
        {
            get
            {
                return _startPage;
            }
            set
            {
                ChangeValueProperty("StartPage", ref _startPage, value);
            }
        }

        public int NumberOfPages
        {
            get
            {
                return _numberOfPages;
            }
            set
            {
                // A different page count sends the view back to page 1; an unchanged count keeps
                // the current page.
                if (ChangeValueProperty("NumberOfPages", ref _numberOfPages, value))
                {
                    CurrentPageNumber = 1;
                }
            }
        }

        [DependsOnProperty("NumberOfPages")]
        public int? CurrentPageNumber
        {
            get
            {
                return _currentPageNumber;
            }

            set
            {
                // Keeps StartPage zero-based and in step with the page, so page 3 sets StartPage
                // 2. Null, zero or negative values are stored but leave StartPage where it was, so
                // the preview stays on its last valid page while Validate reports the error.
                if (_currentPageNumber == value)
                {
                    return;
                }
                _currentPageNumber = value;
                if (_currentPageNumber > 0)
                {
                    StartPage = _currentPageNumber.Value - 1;
                }
                NotifyPropertyChanged("CurrentPageNumber");
            }
        }

        [DependsOnProperty("SelectedPrintDocument")]
        public string DisplayName
        {
            get
            {
                return SelectedPrintDocument.Value.DocumentName;
            }
        }

        #endregion

        #region IErrorProvider

        /// <summary>
        /// Ignores columnName: every bound property is checked against the same page rules.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                return Validate();
            }
        }

        private string Validate()
        {
            // The lifted <= is false for null, hence the separate HasValue test. Both cases give
            // the negative-page message.
            if (CurrentPageNumber <= 0 || !CurrentPageNumber.HasValue)
            {
                return LocalizableStrings.ReportsViewerNegativePageNumberEntered;
            }
            if (CurrentPageNumber > NumberOfPages)
            {
                // The message is formatted with the page count, e.g. 5 when page 7 is entered for
                // a 5-page document.
                return string.Format(LocalizableStrings.ReportsViewerPageNumberExceeded, NumberOfPages);
            }

            return string.Empty;
        }

        #endregion

        public void Print()
        {
            // The print call runs inside the supplied handler, which decides what happens to any
            // exception it throws.
            _exceptionHandler.Invoke(() =>
                SelectedPrintDocument.Value.Print());
        }
    }
}
