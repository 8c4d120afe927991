using System.Windows;
using System.Windows.Controls;

namespace ObroRo.Common.Presentation.Behaviors
{
    /// <summary>
    /// This class holds the auto scroll to selection property
    /// Example:
    /// <ListView LaunchScenarioControl:ListViewAutoScrollToSelectionBehavior.IsEnabled="True" />
    /// <ListView ListViewAutoScrollToSelectionBehavior.IsEnabled="{Binding <Some Boolean ViewModel property>}" />
    /// </summary>
    public static class ListViewAutoScrollToSelectionBehavior
    {
        /// <summary>
        /// The actual property that is changed in the xaml
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(ListViewAutoScrollToSelectionBehavior), new UIPropertyMetadata(false, IsEnabledProperty_OnChanged));        

        /// <summary>
        /// Gets the IsEnabled property
        /// </summary>
        public static bool GetIsEnabled(DependencyObject target)
        {
            return (bool)target.GetValue(IsEnabledProperty);
        }

        /// <summary>
        /// Sets the IsEnabled property
        /// </summary>
        public static void SetIsEnabled(DependencyObject target, bool value)
        {
            target.SetValue(IsEnabledProperty, value);
        }

        /// <summary>
        /// Handles the value change of the IsEnabled property
        /// </summary>
        /// <param name="target"> The dependency object that changed the property </param>
        /// <param name="args"> The values of the change event </param>
        private static void IsEnabledProperty_OnChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            // The property can be attached to any element, so targets other than a ListView are
            // ignored.
            var element = target as ListView;

            bool oldValue = (bool)args.OldValue;
            bool newValue = (bool)args.NewValue;

            // Skipping equal values keeps the handler from being subscribed twice to the same
            // ListView.
            if (element == null || (oldValue == newValue))
                return;

            if (newValue)
                element.SelectionChanged += ListView_OnSelectionChanged;
            else
                element.SelectionChanged -= ListView_OnSelectionChanged;
        }

        /// <summary>
        /// Scrolls the ListView so that the last added item is always visible to the user.
        /// </summary>
        /// <param name="sender"> The ListView </param>
        /// <param name="e"> Event arguments </param>
        private static void ListView_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListView element = (ListView)sender;

            // Items added to selection and previous selection count is 0
            if (e.AddedItems != null && e.AddedItems.Count > 0 && (element.SelectedItems.Count - e.AddedItems.Count) == 0)
            {
                // This scrolls only when the added items make up the whole selection. Selecting 1
                // item from nothing (1 - 1 = 0) or replacing a single selection scrolls.
                // Ctrl-adding one item to a selection of 2 (3 - 1 = 2) does not.
                element.ScrollIntoView(e.AddedItems[0]);
            }
        }
    }
}
