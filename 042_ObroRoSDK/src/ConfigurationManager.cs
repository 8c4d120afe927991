/*
 * Gives COM and .NET callers access to the SDK settings through one Configuration shared by every
 * ConfigurationManager instance in the process. The static field is filled on first use with
 * double-checked locking, and each member forwards to it. Save and Reload therefore act on the
 * same settings whichever instance calls them.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.SDK.Configuration;
using ObroRo.SDK.Configuration.ConfigurationProxy;

namespace ObroRo.SDK
{
	/// <summary>
	/// Provides abilities to manage SDK user and machine settings.
	/// </summary>
	[ProgId("SDK10.ConfigurationManager")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof (IConfigurationManager))]
	[Guid("5784295D-5696-4A70-BE6F-F14BB1055821")]
	public class ConfigurationManager : SdkObject, IConfigurationManager
	{
		private static readonly object StaticSyncRoot = new object();
		/// <summary>
		/// Static and volatile so that all instances share one configuration and the unlocked check
		/// sees a fully constructed object.
		/// </summary>
		private static volatile Configuration.ConfigurationProxy.Configuration _configuration;
		private static Configuration.ConfigurationProxy.Configuration GetOrLoadConfiguration()
		{
			if (_configuration == null)
			{
				lock (StaticSyncRoot)
				{
					if (_configuration == null)
					{
						_configuration = new Configuration.ConfigurationProxy.Configuration();
					}
				}
			}
			return _configuration;
		}

		public IConfiguration Configuration
		{
			get { return GetOrLoadConfiguration(); }
		}

		public bool IsDirty
		{
			get { return GetOrLoadConfiguration().IsDirty; }
		}

		public void Save()
		{
			GetOrLoadConfiguration().Save();
		}

		public void Reload()
		{
			GetOrLoadConfiguration().Reload();
		}
	}
}
