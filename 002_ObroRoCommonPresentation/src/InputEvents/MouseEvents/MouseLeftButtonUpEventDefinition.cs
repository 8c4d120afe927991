/*
 * Mouse event definition for MouseLeftButtonUp. Its two overrides attach and detach the inherited
 * MouseEventHandler on the given element, so unregistering must target the same element that was
 * registered.
 */
using System.Windows;
using System.Windows.Input;

namespace ObroRo.Common.Presentation.InputEvents.MouseEvents
{
   public sealed class MouseLeftButtonUpEventDefinition : MouseEventDefinition
   {
      protected override void RegisterEventHandler(FrameworkElement eventSource)
      {
         eventSource.MouseLeftButtonUp += MouseEventHandler;
      }

      protected override void UnregisterEventHandler(FrameworkElement eventSource)
      {
         eventSource.MouseLeftButtonUp -= MouseEventHandler;
      }
   }
}
