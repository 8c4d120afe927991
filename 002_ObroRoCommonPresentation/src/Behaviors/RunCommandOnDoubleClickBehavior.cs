using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ObroRo.Common.Presentation.Behaviors
{
    /// <summary>
    /// Easy implementation for executing a command when double click (left mouse button) happens in a control
    /// Example:
    /// <Grid LaunchScenarioControl:RunCommandOnDoubleClickBehavior.Command="{Binding <Some ICommand>}" />
    /// </summary>
    public static class RunCommandOnDoubleClickBehavior
    {
        /// <summary>
        /// The actual property that is changed in the xaml.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.RegisterAttached("Command", typeof (ICommand), typeof (RunCommandOnDoubleClickBehavior),
                                                new UIPropertyMetadata(null, CommandChanged));

        /// <summary>
        /// Gets the Command property
        /// </summary>
        public static ICommand GetCommand(DependencyObject target)
        {
            return (ICommand) target.GetValue(CommandProperty);
        }

        /// <summary>
        /// Sets the Command property
        /// </summary>
        public static void SetCommand(DependencyObject target, ICommand value)
        {
            target.SetValue(CommandProperty, value);
        }

        /// <summary>
        /// Handles the value change of the Command property
        /// </summary>
        /// <param name="target"> The dependency object that changed the property </param>
        /// <param name="args"> The values of the change event </param>
        private static void CommandChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            // Targets that are not a UIElement are ignored. A value that is not an ICommand counts
            // as null.
            var element = target as UIElement;
            var command = args.NewValue as ICommand;

            if (element == null)
            {
                return;
            }

            // Reusing the first existing left double-click binding keeps repeated sets from
            // stacking several bindings on one element.
            var mouseBinding = element.InputBindings.OfType<MouseBinding>().FirstOrDefault(mb => mb.MouseAction == MouseAction.LeftDoubleClick);
            
            if (command != null)
            {
                if (mouseBinding != null)
                {
                    mouseBinding.Command = command;
                }
                else
                {
                    element.InputBindings.Add(new MouseBinding(command, new MouseGesture(MouseAction.LeftDoubleClick)));
                }

            }
            else if (mouseBinding != null)
            {
                // A null command removes that binding, even one declared on the element itself
                // rather than added here.
                element.InputBindings.Remove(mouseBinding);
            }
        }
    }
}
