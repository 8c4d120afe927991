/*
 * Opens the color schema configuration form when its signal fires and reports through the signal
 * whether settings changed. When SetActiveScheme is true, the form opens on the configured active
 * scheme, and a changed, non-null selection is written back as the new active scheme.
 */
using System.Windows;
using ObroRo.Common.Help;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ColorConfig;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract;
using WinForms = System.Windows.Forms;

namespace ObroRo.CodeStat.Presentation
{
    public class DisplayConfigDialogLauncher : SignalTriggeredAction<Signal<bool>>
    {
        #region constants

        /// <summary>
        /// Registered as a dependency property so the flag can be set or bound from XAML.
        /// </summary>
        public static readonly DependencyProperty SetActiveSchemeProperty =
            DependencyProperty.Register("SetActiveScheme", typeof (bool), typeof (DisplayConfigDialogLauncher));

        #endregion

        #region properties

        public bool SetActiveScheme
        {
            get { return (bool) GetValue(SetActiveSchemeProperty); }
            set { SetValue(SetActiveSchemeProperty, value); }
        }

        #endregion

        #region methods

        protected override void DoAction(Signal<bool> signal)
        {
            IColorSchemas colorSchemas = ApplicationWideServices
                .Lookup<IConfigurationService>()
                .Configuration
                .FeatureSpecificSettings
                .ColorSchemas;

            var cForm =
                new ColorConfigForm(colorSchemas, new ControlsVisibilityManager())
                {
                    StartPosition = WinForms.FormStartPosition.CenterParent
                };
            cForm.OnHelp += (s, e) => HelpLauncher.ShowHelp(HelpTopic.DisplayColorSchemas);

            // Without this flag the form is given no initial selection and the active scheme is
            // never written back.
            if (SetActiveScheme)
            {
                cForm.SelectedScheme = ApplicationWideServices
                    .Lookup<IConfigurationService>()
                    .Configuration
                    .FeatureSpecificSettings
                    .DisplayColorSchemasConfig
                    .ActiveScheme;
            }

            // ShowDialog is modal, so the code below runs only after the user closes the form.
            cForm.ShowDialog();

            // Check that scheme has changed to save only an active one
            if (SetActiveScheme && cForm.SettingsChanged && cForm.SelectedScheme != null)
            {
                ApplicationWideServices
                    .Lookup<IConfigurationService>()
                    .Configuration
                    .FeatureSpecificSettings
                    .DisplayColorSchemasConfig
                    .ActiveScheme = cForm.SelectedScheme;
            }

            // The signal carries whether anything changed, even when the active scheme was not
            // updated.
            signal.Reset(cForm.SettingsChanged);
        }

        /// <summary>
        /// A failed action reports no change.
        /// </summary>
        protected override void DoActionFailed(Signal<bool> signal)
        {
            signal.Reset(false);
        }

        #endregion
    }
}
