/*
 * Dispatches left-button presses on the manager's parent element. It subscribes while the manager
 * is loaded and unsubscribes on unload or unregistration.
 */
using System.Windows;
using System.Windows.Input;

namespace ObroRo.Common.Presentation.InputEvents.MouseEvents
{
  public sealed class MouseLeftButtonDownEventDefinition : MouseEventDefinition
  {
    //======================================================================
    protected override void RegisterEventHandler(FrameworkElement eventSource)
    {
      eventSource.MouseLeftButtonDown += MouseEventHandler;
    }

    //======================================================================
    protected override void UnregisterEventHandler(FrameworkElement eventSource)
    {
      eventSource.MouseLeftButtonDown -= MouseEventHandler;
    }
  }
}
