using System;
using System.Linq;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CSS.ToolBox.ServiceLocator.Implementation;
using ObroRo.CSS.UI.Administration.ViewModels;
using Xunit;
using ApplicationContext = ObroRo.LifeNetSettings.Abstract.ApplicationContext;
using ConfigurationManager = ObroRo.LifeNetSettings.ConfigurationManager;

namespace ObroRo.Tests
{
    /// <summary>
    /// Administration pages (004). Pages write their choices into the product configuration (024); the dialog's
    /// Apply saves the configuration to the registry, Cancel reloads it. Without a database session the dialog
    /// holds only the pages that edit the configuration.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class AdministrationTests : IDisposable
    {
        public AdministrationTests()
        {
            new StandardCodeStatServices("Case Review", string.Empty, ApplicationContext.CodeStat).RegisterAll();
        }

        public void Dispose()
        {
            new DefaultServices().RegisterAll();
        }

        private static ObroRo.Interop.LifenetInterfaceDefs.DEPTH_UNITS StoredDepthUnit()
        {
            // The configuration is shared: reloading it reads what the registry holds.
            var settings = new ConfigurationManager().GetConfiguration(ApplicationContext.CodeStat).FeatureSpecificSettings;
            settings.Reload();
            return settings.MeasurementUnits.Depth;
        }

        [Fact]
        public void UnitChosenOnThePageIsSavedToTheSettingsByApply()
        {
            var administration = new AdministrationViewModel(null, false);
            var units = administration.Pages.OfType<MeasurementUnitsViewModel>().Single();
            var original = units.SelectedDepthUnit;
            var other = units.DepthUnits.First(unit => unit != original);
            try
            {
                units.SelectedDepthUnit = other;
                // Apply (and OK) run SaveChanges; the commands themselves need WPF's CommandManager.
                administration.SaveChanges();

                Assert.Equal(other.Value, StoredDepthUnit());
            }
            finally
            {
                var restore = new AdministrationViewModel(null, false);
                restore.Pages.OfType<MeasurementUnitsViewModel>().Single().SelectedDepthUnit = original;
                restore.SaveChanges();
            }
        }

        [Fact]
        public void CancelDropsUnsavedPageChoices()
        {
            var administration = new AdministrationViewModel(null, false);
            var units = administration.Pages.OfType<MeasurementUnitsViewModel>().Single();
            var original = units.SelectedDepthUnit;
            var settings = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings;

            units.SelectedDepthUnit = units.DepthUnits.First(unit => unit != original);
            Assert.NotEqual(original.Value, settings.MeasurementUnits.Depth);
            administration.CancelChanges();

            Assert.Equal(original.Value, settings.MeasurementUnits.Depth);
            Assert.False(settings.IsDirty);
        }

        [Fact]
        public void WithoutAValidKeyAndADatabaseOnlyTheConfigurationPagesAreOffered()
        {
            // The CPR analysis pages need a feature key trait that no key turns on; the database pages need a session.
            var administration = new AdministrationViewModel(null, false);

            Assert.Equal(new[] { typeof(GeneralViewModel), typeof(DeviceReportsViewModel), typeof(MeasurementUnitsViewModel) },
                administration.Pages.Select(page => page.GetType()).ToArray());
        }

        [Fact]
        public void CprValuesOutsideTheirRangeAreReportedAndBlockOk()
        {
            var settings = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings;
            var page = new CprGeneralViewModel(ApplicationWideServices.Lookup<IConfigurationService>().Configuration, true);
            try
            {
                // The allowed range (1 to 20 seconds) goes into the error text.
                page.CprPauseThreshold = 25;
                Assert.Contains("20", page["CprPauseThreshold"]);
                Assert.False(page.CanOk());

                page.CprPauseThreshold = null;
                Assert.Contains("20", page["CprPauseThreshold"]);

                page.CprPauseThreshold = 20;
                Assert.Equal(string.Empty, page["CprPauseThreshold"]);
                Assert.True(page.CanOk());
                Assert.Equal(20, settings.CPRAnalysisSettings.SacSettings.CPRPauseThresholdSec);
            }
            finally
            {
                settings.Reload();
            }
        }
    }
}
