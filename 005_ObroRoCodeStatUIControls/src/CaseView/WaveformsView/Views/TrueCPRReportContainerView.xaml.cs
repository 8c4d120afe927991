/*
 * Code-behind for a report viewer view that asks once per process for screen calibration and
 * forwards clipboard copy and redraw requests to its TrueCPRViewContainerViewModel. A color scheme
 * change first runs the base configuration update and then refreshes calibration.
 */
using System;
using System.Windows;
using ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.ViewModels;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;


namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.Views
{
    public partial class TrueCPRViewContainerView
    {
        #region Calibration

        /// <summary>
        /// Static, so it is shared by every instance of the view; once true, it stays true for the
        /// rest of the process.
        /// </summary>
        private static bool _isCalibrated = false;

        /// <summary>
        /// Is setup calibrated?
        /// </summary>
        private static bool IsCalibrated
        {
            get
            {
                // While false, each read queries the configuration for a setting matching the
                // primary screen's resolution in whole pixels; a found setting is cached as true.
                if(!_isCalibrated)
                {
                    // Is calibration setting available for display resolution setup?
                    _isCalibrated = ApplicationWideServices.Lookup<IConfigurationService>().Configuration
                        .FeatureSpecificSettings.Calibration.GetCalibrationSetting(
                        (int) SystemParameters.PrimaryScreenWidth, (int) SystemParameters.PrimaryScreenHeight) != null;
                }
                return _isCalibrated;
            }
            set
            {
                _isCalibrated = value;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Creates default instance.
        /// </summary>
        public TrueCPRViewContainerView()
        {
            InitializeComponent();
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Handle loading event.
        /// </summary>
        /// <param name="sender">Reference to sender</param>
        /// <param name="e">Event args</param>
        protected override void OnLoaded(object sender, RoutedEventArgs e)
        {
            base.OnLoaded(sender, e);
            if (!IsCalibrated)
            {
                RequestScreenCalibration();
                // Set after the request whatever its outcome, so later loads of any instance do
                // not prompt again.
                IsCalibrated = true;
            }
        }
        #endregion

        /// <summary>
        /// DataContext must be a TrueCPRViewContainerViewModel; any other type makes the cast
        /// throw.
        /// </summary>
        protected override void CopyContentToClipboard()
        {
            ((TrueCPRViewContainerViewModel)ViewerContainerViewModel).CopyContentToClipboard();
        }

        protected override void RedrawContent()
        {
            ((TrueCPRViewContainerViewModel)ViewerContainerViewModel).RefreshCalibration();
        }

        protected override void OnColorSchemeChanged(object sender, EventArgs e)
        {
            base.OnColorSchemeChanged(sender, e);
            // Runs even when the base returned early because the control was not loaded or had no
            // hosted control.
            RedrawContent();
        }
    }
}
