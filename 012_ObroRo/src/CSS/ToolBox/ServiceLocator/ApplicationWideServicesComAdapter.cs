/*
 * Exposes the application-wide services to COM clients. Each method looks up its service interface
 * through ApplicationWideServices.Lookup and returns the result. With ClassInterfaceType.None, COM
 * callers reach these members only through IApplicationWideServicesComAdapter.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;

namespace ObroRo.CSS.ToolBox.ServiceLocator
{
	/// <summary>
	/// COM clients find this class by this Guid and ProgId, so changing either breaks existing
	/// registrations.
	/// </summary>
	[Guid("7891F5F4-11C0-42BB-A377-9AEC8D7E9AAE")]
	[ProgId("RS10v1ToolBox.ApplicationWideServicesComAdapter")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
	public class ApplicationWideServicesComAdapter : IApplicationWideServicesComAdapter
	{
		public IApplicationNameService GetApplicationNameService()
		{
			return ApplicationWideServices.Lookup<IApplicationNameService>();
		}

		public IEventLoggingService GetEventLoggingService()
		{
			return ApplicationWideServices.Lookup<IEventLoggingService>();
		}

		public IProductInfoService GetProductInfoService()
		{
			return ApplicationWideServices.Lookup<IProductInfoService>();
		}

		public IConfigurationService GetConfigurationService()
		{
			return ApplicationWideServices.Lookup<IConfigurationService>();
		}

		public IUserInteractionService GetUserInteractionService()
		{
			return ApplicationWideServices.Lookup<IUserInteractionService>();
		}

		public ITempFileService GetTempFileService()
		{
			return ApplicationWideServices.Lookup<ITempFileService>();
		}

		public IApplicationLauncherService GetApplicationLauncherService()
		{
			return ApplicationWideServices.Lookup<IApplicationLauncherService>();
		}
	}
}
