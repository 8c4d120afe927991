/*
 * Static helpers that read feature settings from the application configuration service. The
 * default storage type is RealTime only when the CaseRealtimeStorage trait is enabled, and Trended
 * otherwise. GetCaseXmlVersion returns the configured case XML version. The service is looked up
 * on first use and then cached in a static field.
 */
using Common.FeatureKey.Abstract;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.FeatureInfo.Abstract;

namespace ObroRo.ZalleNo.Helpers
{
	internal static class ConfigurationHelper
	{
		private static IConfigurationService _configurationService;

		public static CaseStorageType GetDefaultStorageType()
		{
			IFeatureKeyInfo featureKeyInfo =
				ConfigurationService.Configuration.FeatureSpecificSettings.FeatureInfo.FeatureKeyInfo;

			if (!featureKeyInfo.IsEnabled(TraitTypeEnum.CaseRealtimeStorage))
			{
				return CaseStorageType.Trended;
			}

			return CaseStorageType.RealTime;
		}

		public static IVersion GetCaseXmlVersion()
		{
			return ConfigurationService.Configuration.FeatureSpecificSettings.FeatureInfo.CaseXMLVersion;
		}

		private static IConfigurationService ConfigurationService
		{
			get
			{
				// The first access looks the service up and stores it; later calls reuse the
				// stored instance for the rest of the process.
				return _configurationService ?? (_configurationService = ApplicationWideServices.Lookup<IConfigurationService>());
			}
		}
	}
}
