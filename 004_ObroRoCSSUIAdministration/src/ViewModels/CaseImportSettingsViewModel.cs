/*
 * A settings page that wraps the application-wide importing settings in a CaseImportViewModel and
 * passes every page decision to it. The constructor reads the settings once from the configuration
 * service. OK needs only valid input, Apply also needs pending changes, and SaveChanges or
 * CancelChanges either commits or rolls back through the wrapped view model.
 */
using ObroRo.Common.Presentation.Controls.CaseImportSettings;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ImportingSettings.Abstract;
using Rr = ObroRo.Common.Presentation.Resources;

namespace ObroRo.CSS.UI.Administration.ViewModels
{
    public class CaseImportSettingsViewModel : PageViewModel
    {
        public CaseImportSettingsViewModel(bool allowChanges) : base(Rr.LocalizableStrings.CaseImportSettingsCaption, allowChanges)
        {
            IImportingSettings importingSettings = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.ImportingSettings;
            CaseImportSettings = new CaseImportViewModel(importingSettings);
        }

        public CaseImportViewModel CaseImportSettings { get; private set; }

        public override bool CanOk()
        {
            return CaseImportSettings.IsValid();
        }

        public override bool CanApplyChanges()
        {
            // Apply stays disabled while nothing has changed, even when the values are valid,
            // whereas OK only checks validity.
            return CaseImportSettings.HasPendingChanges && CaseImportSettings.IsValid();
        }

        public override void SaveChanges()
        {
            CaseImportSettings.SaveChanges();
        }

        public override void CancelChanges()
        {
            CaseImportSettings.RollbackChanges();
        }
    }
}
