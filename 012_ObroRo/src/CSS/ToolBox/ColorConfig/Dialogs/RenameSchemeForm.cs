/*
 * Modal dialog that lets the user rename a color scheme. The text box starts with the current
 * name. Its Validating handler rejects an empty name or one already used by another scheme in the
 * supplied collection. On rejection it shows a warning through the user interaction service and
 * cancels validation, which keeps focus in the text box. SchemeName reads the edited text back
 * after the dialog closes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Forms;

using ObroRo.CSS.ToolBox.Resources;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract;

namespace ObroRo.CSS.ToolBox.ColorConfig.Dialogs
{
    public partial class RenameSchemeForm : Form
    {
        private readonly IColorSchemas _colorSchemes;
        private readonly String _currentSchemeName;

        /// <summary>
        /// colorSchemes is checked before any controls are built; the starting name is remembered
        /// so it stays accepted even though a scheme with that name exists.
        /// </summary>
        public RenameSchemeForm(String name, String caption, IColorSchemas colorSchemes)
        {
            if (colorSchemes == null)
            {
                throw new ArgumentNullException("colorSchemes");
            }

            InitializeComponent();
            _currentSchemeName = name;

            SchemeName = name;
            Text = caption;
            _colorSchemes = colorSchemes;
        }

        public String SchemeName
        {
            get
            {
                return tbName.Text;
            }

            private set
            {
                tbName.Text = value;
            }
        }

        private Boolean IsSchemeNameValid(String newSchemeName)
        {
            // True when no scheme carries the name, or when the text box still holds the starting
            // name; e.g. renaming "Dark" back to "Dark" passes, while "Light" fails if such a
            // scheme exists.
            return !_colorSchemes.Any(it => it.Name == newSchemeName) || SchemeName == _currentSchemeName;
        }

        private Boolean IsSchemeNameNotEmpty(String colorSchemeName)
        {
            return !String.IsNullOrEmpty(colorSchemeName);
        }

        private void SchemeNameValidating(Object sender, System.ComponentModel.CancelEventArgs e)
        {
            String schemeName = SchemeName;

            if (!IsSchemeNameNotEmpty(schemeName))
            {
                ServiceLocator.ApplicationWideServices.Lookup<ServiceLocator.Abstract.IUserInteractionService>().DisplayStatus(String.Format(LocalizableStrings.RenameSchemeFormColorSchemeEmpty, schemeName), MessageBoxImage.Warning);
                // Cancelling validation keeps focus in the text box until a usable name is
                // entered.
                e.Cancel = true;
            }
            else if (!IsSchemeNameValid(schemeName))
            {
                ServiceLocator.ApplicationWideServices.Lookup<ServiceLocator.Abstract.IUserInteractionService>().DisplayStatus(String.Format(LocalizableStrings.RenameSchemeFormColorSchemeExist, schemeName), MessageBoxImage.Warning);
                e.Cancel = true;
            }
        }
    }
}
