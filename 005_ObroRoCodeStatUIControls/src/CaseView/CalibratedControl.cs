/*
 * Base user control that binds two commands for every derived control. The Copy command calls
 * CopyContentToClipboard, which by default only clears the clipboard. The shared Calibrate routed
 * command runs the interop calibration and then RedrawContent. Derived controls customize behavior
 * by overriding those two virtual methods.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.Interop.Calibrate;

namespace ObroRo.CodeStat.UI.Controls.CaseView
{
    /// <summary>Base class for all Calibrated controls</summary>
    public abstract class CalibratedControl : UserControl
    {
        /// <summary>Constructor - registers all command bindings</summary>
        protected CalibratedControl()
        {
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, (s, e) => CopyContentToClipboard()));
            CommandBindings.Add(new CommandBinding(RequestScreenCalibrationCommand, (s, e) => RequestScreenCalibration()));
        }

        /// <summary>Launch Calibration Command</summary>
        public static ICommand RequestScreenCalibrationCommand { get { return RequestScreenCalibrationCommandField; } }
        /// <summary>
        /// A single static routed command shared by all instances. Its text comes from localized
        /// resources and its name is "Calibrate".
        /// </summary>
        static readonly RoutedUICommand RequestScreenCalibrationCommandField = new RoutedUICommand(LocalizableCaseViewStrings.ActiveXContainerCalibrateCommandText, "Calibrate", typeof(CalibratedControl));

        /// <summary>Copy view data to clipboard</summary>
        protected virtual void CopyContentToClipboard() { Clipboard.Clear(); }
        /// <summary>Launch calibration control</summary>
        protected void RequestScreenCalibration()
        {
            // Calibration runs synchronously through the interop class. RedrawContent is called
            // only after Calibrate returns.
            Calibration calibration = new CalibrationClass();
            calibration.Calibrate();
            RedrawContent();
        }

        /// <summary>Force re-rendering of data</summary>
        protected virtual void RedrawContent() { /*do nothing*/ }
    }
}
