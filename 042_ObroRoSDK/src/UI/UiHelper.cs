/*
 * Reports exceptions on the UI side by logging them and showing a short error status. Unhandled
 * dispatcher exceptions are then marked handled, and if the reporting itself fails, a message box
 * with the full exception is shown instead.
 */
using System.Windows;
using System.Windows.Threading;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;

namespace ObroRo.SDK.UI
{
	internal static class UiHelper
	{
		public static void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			HandleException(e.Exception);
			// Marking the exception handled stops the dispatcher from treating it as unhandled, so
			// the UI keeps running.
			e.Handled = true;
		}

		public static void HandleException(System.Exception ex)
		{
			try
			{
				var log = ApplicationWideServices.Lookup<IEventLoggingService>();
				log.EventLogger.LogError(ex);

				var shortMessage = AppEventLogger.GetShortExceptionMessage(ex);
				var app = ApplicationWideServices.Lookup<IUserInteractionService>();
				app.DisplayStatus(shortMessage, MessageBoxImage.Error);
			}
			catch
			{
				// Any failure in the service lookups, the logging or the status display lands
				// here, so the user still sees the full exception text.
				MessageBox.Show(ex.ToString());
			}
		}
	}
}
