/*
 * Lets the user pick a printer and a copy count, storing both in the default printer settings of
 * the application-wide IPrintingSettingsService. The printer list is a snapshot of the printers
 * installed at construction. Copies are edited as text and reach NumberOfCopies, and from there
 * the shared settings, only when the indexer validates that text as a whole number from 1 to 99.
 * Changing the printer replaces the shared settings and raises PrinterChanged, and a confirmed
 * printer properties dialog raises PrinterSettingsChanged. Update re-announces SelectedPrinter
 * after the shared settings change elsewhere.
 */
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using System.Globalization;
using ObroRo.Common.Presentation.MVVMCore;
using System;
using System.Windows.Input;
using ObroRo.CodeStat.Reports.Resources;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;

namespace ObroRo.CodeStat.Reports.PrinterSelection.ViewModels
{
    public class PrinterSelectionViewModel : ViewModelBase
    {
        /// <summary>
        /// Upper bound of the copy count, exposed to the view as MaxCopiesNumber and enforced by
        /// Validate.
        /// </summary>
        private const short CopiesNumber = 99;

        private short _numberOfCopies;
        private string _numberOfCopiesText;
        private DelegateCommand _printerPropertiesCommand;
        private readonly IPrintingSettingsService _printingSettingsService = ApplicationWideServices.Lookup<IPrintingSettingsService>();

        public event EventHandler PrinterChanged;
        public event EventHandler PrinterSettingsChanged;

        
        private readonly ObservableCollection<string> _availablePrinters = new ObservableCollection<string>();

        public PrinterSelectionViewModel(short numberOfCopies)
        {
            foreach (string installedPrinter in PrinterSettings.InstalledPrinters)
            {
                _availablePrinters.Add(installedPrinter);
            }
            // Setting NumberOfCopies writes the value into the shared settings whenever it differs
            // from the field's starting value of 0.
            NumberOfCopies = numberOfCopies;
            NumberOfCopiesText = numberOfCopies.ToString(NumberFormatInfo.InvariantInfo);
        }

        public PrinterSelectionViewModel() : this(1)
        {
        }

        public ObservableCollection<string> AvailablePrinters
        {
            get
            {
                return _availablePrinters;
            }
        }

        public short MaxCopiesNumber
        {
            get
            {
                return CopiesNumber;
            }
        }

        public override string this[string columnName]
        {
            get
            {
                // Stores the result in Error as well as returning it, so the error state follows
                // the last validated column.
                Error = Validate(columnName);
                return Error;
            }
        }

        public ICommand SelectPrinterProperties
        {
            get
            {
                return _printerPropertiesCommand ?? (_printerPropertiesCommand = new DelegateCommand(() => HandleExceptions(SelectPrinterPropertiesImpl), CanSelectPrinterProperties));
            }
        }

        private string Validate(string columnName)
        {           
            if (columnName == "NumberOfCopiesText")
            {
                short tParse;
                // "5" sets NumberOfCopies to 5, "0" and "150" fail the range check, and "abc" and
                // "40000" (which overflows a short) fail to parse. Every failure gives the same
                // message and leaves NumberOfCopies unchanged.
                if (Int16.TryParse(NumberOfCopiesText, out tParse))
                {
                    if (tParse <= 0 || tParse > MaxCopiesNumber)
                    {
                        return string.Format(LocalizableStrings.PrinterSelectionNotNumberSymbolEntered, MaxCopiesNumber);
                    }

                    NumberOfCopies = tParse;
                }
                else
                {
                    return string.Format(LocalizableStrings.PrinterSelectionNotNumberSymbolEntered, MaxCopiesNumber);
                }
            }
            // Other column names are not validated.
            return string.Empty;
        }

        private static bool CanSelectPrinterProperties()
        {
            // Looked up on every query, so it follows the service's current printer availability.
            return ApplicationWideServices.Lookup<IPrintingSettingsService>().IsPrintersAvailable;
        }

        public string NumberOfCopiesText
        {
            get
            {

                return _numberOfCopiesText;
            }
            set
            {
                ChangeRefProperty("NumberOfCopiesText", ref _numberOfCopiesText, value);
            }
        }

        public short NumberOfCopies
        {
            get
            {
                return _numberOfCopies;
            }
            set
            {
                if (ChangeValueProperty("NumberOfCopies", ref _numberOfCopies, value))
                {
                    _printingSettingsService.DefaultApplicationPrinterSettings.Copies = _numberOfCopies;
                }
            }
        }

        #region IableToPrint

        public string SelectedPrinter
        {
            get
            {
                // No backing field: the selected printer is whatever the shared settings name, so
                // changes made through the service show up after Update.
                return _printingSettingsService.DefaultApplicationPrinterSettings.PrinterName;
            }
            set
            {
                if (_printingSettingsService.DefaultApplicationPrinterSettings.PrinterName != value)
                {
                    ChangePrinter(value);
                    NotifyPropertyChanged("SelectedPrinter");
                }               
            }
        }
        
        private void ChangePrinter(string value)
        {
            // A fresh PrinterSettings carries only the new name and the current copy count; other
            // options set on the previous settings are not kept.
            _printingSettingsService.DefaultApplicationPrinterSettings = new PrinterSettings()
                                                     {
                                                         PrinterName = value,
                                                         Copies = _numberOfCopies
                                                     };
            if (PrinterChanged != null)
            {
                PrinterChanged(this, new System.EventArgs());
            }
        }

        private void SelectPrinterPropertiesImpl()
        {
            // The event is raised only when ShowPrinterProperties returns true.
            if (ApplicationWideServices.Lookup<IPrintingSettingsService>().ShowPrinterProperties())
            {
                var handler = PrinterSettingsChanged;
                if (handler != null)
                {
                    handler(this, new EventArgs());
                }
            }           
        }

        #endregion
        public void Update()
        {
            NotifyPropertyChanged("SelectedPrinter");
        }
    }
}
