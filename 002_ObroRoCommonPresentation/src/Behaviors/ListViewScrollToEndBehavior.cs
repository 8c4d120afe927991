using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace ObroRo.Common.Presentation.Behaviors
{
    /// <summary>
    /// This class holds the auto scroll to bottom dependency property
    /// </summary>
    public static class ListViewScrollToEndBehavior
    {
        /// <summary>
        /// The actual property that is changed in the xaml
        /// </summary>
        public static readonly DependencyProperty AutoScrollToEndProperty =
            DependencyProperty.RegisterAttached("AutoScrollToEnd", typeof(bool), typeof(ListViewScrollToEndBehavior), new PropertyMetadata(OnAutoScrollToEndChanged));

        /// <summary>
        /// Holds the collection changed handler attached to a list view's source
        /// </summary>
        private static readonly DependencyProperty ScrollToEndHandlerProperty =
            DependencyProperty.RegisterAttached("ScrollToEndHandler", typeof(NotifyCollectionChangedEventHandler), typeof(ListViewScrollToEndBehavior));

        /// <summary>
        /// Gets the AutoScrollToEnd property
        /// </summary>
        /// <param name="obj"> The dependency object</param>
        /// <returns> Whether AutoScrollToEnd property is true or false></returns>
        public static bool GetAutoScrollToEnd(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoScrollToEndProperty);
        }

        /// <summary>
        /// Sets the AutoScrollToEnd property
        /// </summary>
        /// <param name="obj"> The dependency object </param>
        /// <param name="value"> Value indicating whether or not the property should be set</param>
        public static void SetAutoScrollToEnd(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoScrollToEndProperty, value);
        }

        /// <summary>
        /// The behavior logic goes here: scroll the list box when new items are set.
        /// </summary>
        /// <param name="s"> The dependency object</param>
        /// <param name="e"> The event args of the changed event</param>
        public static void OnAutoScrollToEndChanged(DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            ListView listView = s as ListView; // The attached real ListBox

            if (listView != null)
            {
                ItemCollection listBoxItems = listView.Items; // Get the ListBox items

                // Only source collections that raise change notifications are watched; a plain
                // list or array never triggers scrolling.
                var notifySource = listBoxItems.SourceCollection as INotifyCollectionChanged;

                // Runs on every collection change, so any add, remove or reset moves to whatever
                // item is now last.
                NotifyCollectionChangedEventHandler scrollToEndHandler = (s1, e1) =>
                {
                    // The list can be empty after a clear or reset.
                    if (listView.Items.Count > 0)
                    {
                        // Reads the view order of Items, so with sorting or filtering the last
                        // shown item is chosen, not the last in the source.
                        object lastItem = listView.Items[listView.Items.Count - 1];
                        // Keeps the current item of the view in step with the item scrolled to.
                        listBoxItems.MoveCurrentTo(lastItem);
                        listView.ScrollIntoView(lastItem);
                    }
                };

                if ((bool)e.NewValue)
                {
                    if (notifySource != null)
                    {
                        notifySource.CollectionChanged += scrollToEndHandler;
                        listView.SetValue(ScrollToEndHandlerProperty, scrollToEndHandler);
                    }
                }
                else if (notifySource != null)
                {
                    notifySource.CollectionChanged -= listView.GetValue(ScrollToEndHandlerProperty) as NotifyCollectionChangedEventHandler;
                    listView.ClearValue(ScrollToEndHandlerProperty);
                }
            }
        }
    }
}
