/*
 * Lets XAML attach a drop command to any UIElement through attached properties. Setting
 * DropCommand hooks DragEnter, DragOver and Drop on the element. The drag handlers only ask
 * whether a drop would be accepted and show either the configured Effects or None, while Drop
 * actually runs the command. Both paths share HandleDragEvent, which reads the data in the
 * configured DataFormat, applies the single-item rule and calls CanExecute, so the cursor feedback
 * and the real drop accept the same data.
 */
namespace ObroRo.Common.Presentation.Behaviors
{
    using System.Collections;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;

    public static class DropBehavior
    {
        public static readonly DependencyProperty DropCommandProperty = DependencyProperty.RegisterAttached(
            "DropCommand", typeof(ICommand), typeof(DropBehavior), new UIPropertyMetadata(null, OnDropCommandChanged));

        /// <summary>
        /// When false, which is the default, a dropped collection is accepted only if it holds one
        /// element, and that element is what the command receives.
        /// </summary>
        public static readonly DependencyProperty AllowMultipleItemsProperty = DependencyProperty.RegisterAttached(
            "AllowMultipleItems", typeof(bool), typeof(DropBehavior), new UIPropertyMetadata(false));

        public static readonly DependencyProperty EffectsProperty = DependencyProperty.RegisterAttached(
            "Effects", typeof(DragDropEffects), typeof(DropBehavior), new UIPropertyMetadata(DragDropEffects.Copy));

        /// <summary>
        /// Defaults to DataFormats.Text, so only data offered in that format reaches the command
        /// unless this is changed.
        /// </summary>
        public static readonly DependencyProperty DataFormatProperty = DependencyProperty.RegisterAttached(
            "DataFormat", typeof(string), typeof(DropBehavior), new UIPropertyMetadata(DataFormats.Text));

        public static ICommand GetDropCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(DropCommandProperty);
        }

        public static void SetDropCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(DropCommandProperty, value);
        }

        public static bool GetAllowMultipleItems(DependencyObject obj)
        {
            return (bool)obj.GetValue(AllowMultipleItemsProperty);
        }

        public static void SetAllowMultipleItems(DependencyObject obj, bool value)
        {
            obj.SetValue(AllowMultipleItemsProperty, value);
        }

        public static DragDropEffects GetEffects(DependencyObject obj)
        {
            return (DragDropEffects)obj.GetValue(EffectsProperty);
        }

        public static void SetEffects(DependencyObject obj, DragDropEffects value)
        {
            obj.SetValue(EffectsProperty, value);
        }

        public static string GetDataFormat(DependencyObject obj)
        {
            return (string)obj.GetValue(DataFormatProperty);
        }

        public static void SetDataFormat(DependencyObject obj, string value)
        {
            obj.SetValue(DataFormatProperty, value);
        }

        private static void OnDropCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var uiElement = obj as UIElement;
            var oldCommand = (ICommand)args.OldValue;
            var newCommand = (ICommand)args.NewValue;

            // Objects that are not UIElements raise no drag events and are ignored, and an
            // unchanged command reference needs no rewiring.
            if (uiElement == null || oldCommand == newCommand)
            {
                return;
            }

            // Handlers are removed first so that switching from one command to another never
            // subscribes twice; when the new command is null they stay removed.
            uiElement.DragEnter -= UIElement_OnDragEnterOrOver;
            uiElement.DragOver -= UIElement_OnDragEnterOrOver;
            uiElement.Drop -= UIElement_OnDrop;

            if (newCommand != null)
            {
                uiElement.DragEnter += UIElement_OnDragEnterOrOver;
                uiElement.DragOver += UIElement_OnDragEnterOrOver;
                uiElement.Drop += UIElement_OnDrop;
            }
        }

        private static void UIElement_OnDragEnterOrOver(object sender, DragEventArgs args)
        {
            var uiElement = (UIElement)sender;
            // Marking the event handled stops ordinary handlers further along the route from
            // changing the effect chosen here.
            args.Effects = CanDrop(uiElement, args) ? GetEffects(uiElement) : DragDropEffects.None;
            args.Handled = true;
        }

        private static bool CanDrop(UIElement uiElement, DragEventArgs args)
        {
            return HandleDragEvent(uiElement, args, false);
        }

        private static void UIElement_OnDrop(object sender, DragEventArgs args)
        {
            var uiElement = (UIElement)sender;
            // The drop counts as handled only when the command accepted the data, so a rejected
            // drop continues along the route.
            args.Handled = HandleDragEvent(uiElement, args, true);
        }

        /// <summary>
        /// With executeCommand false this is a dry run used for drag feedback; with true it also
        /// runs the command. It returns false when no command is set, the data is missing in the
        /// configured format, or CanExecute refuses.
        /// </summary>
        private static bool HandleDragEvent(UIElement uiElement, DragEventArgs args, bool executeCommand)
        {
            ICommand command = GetDropCommand(uiElement);
            string format = GetDataFormat(uiElement);
            var data = args.Data.GetDataPresent(format) ? args.Data.GetData(format) : null;

            if (command == null || data == null)
            {
                return false;
            }

            // When multiple items are not allowed, enumerable data other than a string must hold
            // exactly one element. That element is passed on instead of the sequence.
            if (!GetAllowMultipleItems(uiElement) && data is IEnumerable && !(data is string))
            {
                // A string is itself a sequence of chars, so it is excluded from this check and
                // passed whole. For example, two dragged items give a count of 2 and the drop is
                // refused, while a one-item list passes its lone element on.
                if (((IEnumerable)data).Cast<object>().Count() != 1)
                {
                    return false;
                }

                data = ((IEnumerable)data).Cast<object>().First();
            }

            // The command sees either the unwrapped single item or the raw data object, and never
            // null, because null data returned earlier.
            if (command.CanExecute(data))
            {
                if (executeCommand)
                {
                    command.Execute(data);
                }

                return true;
            }

            return false;
        }
    }
}
