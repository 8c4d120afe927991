/*
 * Holds the SDK settings on top of SettingsStorageManager, built from the configuration that the
 * configuration service returns, and also loads the CodeStat product configuration. The case view,
 * SDK and CodeStat sections are each created on first access under SyncRoot with double-checked
 * locking and registered through Add, so each is built once. Save writes the base settings and
 * then the feature-specific settings of both product configurations, while Reload refreshes the
 * product's feature-specific settings before the base reload.
 */
using System;
using System.Linq;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.LifeNetSettings;
using ObroRo.LifeNetSettings.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.Components.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract;
using ObroRo.SDK.Types.Extensions;
using ApplicationId = ObroRo.LifeNetSettings.ConfigurationBag.Components.Abstract.ApplicationId;

namespace ObroRo.SDK.Configuration.ConfigurationProxy
{
	internal class Configuration : SettingsStorageManager, IConfiguration
	{
		/// <summary>
		/// Volatile lets the unlocked null check in each getter see a fully published section
		/// created by another thread.
		/// </summary>
		private volatile CaseViewConfiguration _caseViewConfiguration;
		private volatile SdkConfiguration _sdkConfiguration;
		private volatile CodeStatConfiguration _codeStatConfiguration;
		private readonly IProductConfiguration _codeStatConfigurationInt;

		public Configuration()
			: base(ApplicationWideServices.Lookup<IConfigurationService>().Configuration)
		{
			// Kept separate because the CodeStat section is built from this configuration rather
			// than from ProductConfiguration.
			_codeStatConfigurationInt = new LifeNetSettings.ConfigurationManager().GetConfiguration(ApplicationContext.CodeStat);
		}

		public ICaseViewConfiguration CaseViewConfiguration
		{
			get 
			{
				if (_caseViewConfiguration == null)
				{
					lock (SyncRoot)
					{
						if (_caseViewConfiguration == null)
						{
							// The assignment sits inside Add's argument, so the field is set and
							// the section registered together under the lock.
							Add(_caseViewConfiguration = new CaseViewConfiguration(ProductConfiguration));
						}
					}
				}
				return _caseViewConfiguration;
			}
		}

		public ISdkConfiguration SdkConfiguration
		{
			get 
			{
				if (_sdkConfiguration == null)
				{
					lock (SyncRoot)
					{
						if (_sdkConfiguration == null)
						{
							Add(_sdkConfiguration = new SdkConfiguration(ProductConfiguration));
						}
					}
				}
				return _sdkConfiguration;
			}
		}

		public ICodeStatConfiguration CodeStatConfiguration
		{
			get
			{
				if (_codeStatConfiguration == null)
				{
					lock (SyncRoot)
					{
						if (_codeStatConfiguration == null)
						{
							Add(_codeStatConfiguration = new CodeStatConfiguration(_codeStatConfigurationInt));
						}
					}
				}
				return _codeStatConfiguration;
			}
		}

		public bool IsCodeStatInstalled
		{
			get
			{
				// Returns true when any one of the three components has a path, so not all three
				// need to be installed.
				return GetComponentsInstalled(ApplicationId.CodeStatReviewer, ApplicationId.CsImporter, ApplicationId.DbUtilities);
			}
		}

		private bool GetComponentsInstalled(params ApplicationId[] applicationIds)
		{
			return applicationIds.Any(it =>
			{
				string unused;
				// Only the success flag of GetComponentPath matters, and the returned path is
				// discarded.
				return ProductConfiguration.ApplicationPaths.GetComponentPath(it, out unused);
			});
		}

		public override void Save()
		{
			lock (SyncRoot)
			{
				base.Save();
				ProductConfiguration.FeatureSpecificSettings.Save();
				// CodeStatConfiguration wraps this object, so any changes made through that
				// section are written here.
				_codeStatConfigurationInt.FeatureSpecificSettings.Save();
			}
		}

		public override void Reload()
		{
			lock (SyncRoot)
			{
				ProductConfiguration.FeatureSpecificSettings.Reload();
				base.Reload();
			}
		}
	}
}
