/*
 * Attached behavior that lets a ListView copy its selected rows to the clipboard as tab-separated
 * text. Setting IsEnabled to true adds a shared Copy command binding to the list view, and setting
 * it to false removes it. The binding allows Copy only while something is selected. When run, it
 * orders the selected items by their position in Items, collects each row's TextBlocks from its
 * visual tree, and writes one line per row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ObroRo.CSS.ToolBox;

namespace ObroRo.Common.Presentation.Behaviors
{
    public static class ListViewCopyBehavior
    {
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached(
                "IsEnabled",
                typeof(bool),
                typeof(ListViewCopyBehavior),
                new UIPropertyMetadata(false, IsEnabledChanged));

        /// <summary>
        /// One static binding instance is shared by every enabled list view, so its handlers find
        /// the list view through e.Source rather than keeping state of their own.
        /// </summary>
        private static readonly CommandBinding CopyCommandBinding =
            new CommandBinding(
                ApplicationCommands.Copy,
                CopySelectedRowsToClipboard,
                CanCopySelectedRowsToClipboard);

        public static bool GetIsEnabled(DependencyObject target)
        {
            return (bool)target.GetValue(IsEnabledProperty);
        }

        public static void SetIsEnabled(DependencyObject target, bool value)
        {
            target.SetValue(IsEnabledProperty, value);
        }

        private static void IsEnabledChanged(
            DependencyObject target,
            DependencyPropertyChangedEventArgs args)
        {
            var listView = target as ListView;
            if (listView == null)
            {
                return;
            }

            if ((bool)args.NewValue)
            {
                listView.CommandBindings.Add(CopyCommandBinding);
            }
            else
            {
                listView.CommandBindings.Remove(CopyCommandBinding);
            }
        }

        private static void CopySelectedRowsToClipboard(object target, ExecutedRoutedEventArgs e)
        {
            var listView = e.Source as ListView;
            if (listView == null)
            {
                return;
            }

            var result = new StringBuilder();

            // Pairs each item with its position in Items, keeps those found in SelectedItems and
            // sorts the positions, so rows follow their order in Items whatever order
            // SelectedItems holds them in: with Items a,b,c,d and d then b selected, indices is
            // [1,3] and lastIndex is 3.
            var indices =
                listView.Items
                    .Cast<object>()
                    .Select((item, idx) => new { Item = item, Index = idx })
                    .Join(listView.SelectedItems.Cast<object>(),
                        l => l.Item, r => r, (l, r) => l.Index)
                    .OrderBy(i => i)
                    .ToArray();

            var lastIndex = indices.LastOrDefault();

            foreach (var index in indices)
            {
                var row = (ListViewItem)listView.ItemContainerGenerator.ContainerFromIndex(index);
                // if idx is off screen, the corresponding row is virtualized away by WPF.
                // scroll it into view so that it'll be regenerated and the cell text can then be copied.
                if (row == null)
                {
                    // Scrolls to the last selected row first and then back to this one, with a
                    // layout pass after each, so the container is generated before
                    // ContainerFromIndex is asked again.
                    listView.ScrollIntoView(listView.Items[lastIndex]);
                    listView.UpdateLayout();
                    listView.ScrollIntoView(listView.Items[index]);
                    listView.UpdateLayout();
                    row = (ListViewItem)listView.ItemContainerGenerator.ContainerFromIndex(index);
                }

                foreach (var textBlock in GetVisualChildren<TextBlock>(row))
                {
                    // Each TextBlock's text is followed by a tab, including the last one, and
                    // AppendLine then ends the row.
                    result.AppendFormat("{0}\t", textBlock.Text);
                }
                result.AppendLine();
            }
            Clipboard.SetText(result.ToString());
        }

        /// <summary>
        /// Collects descendants of type T depth first, in visual child order; a match is added
        /// without searching inside it, and any other child is searched recursively.
        /// </summary>
        private static IList<T> GetVisualChildren<T>(Visual parent)
            where T : Visual
        {
            var children = new List<T>();

            var count = VisualTreeHelper.GetChildrenCount(parent);

            for (var i = 0; i < count; i++)
            {
                var child = (Visual)VisualTreeHelper.GetChild(parent, i);

                var item = child as T;
                if (item == null)
                {
                    children.AddRange(GetVisualChildren<T>(child));
                }
                else
                {
                    children.Add(item);
                }
            }

            return children;
        }

        private static void CanCopySelectedRowsToClipboard(object sender, CanExecuteRoutedEventArgs e)
        {
            var listView = e.Source as ListView;
            if (listView == null)
            {
                e.CanExecute = false;
                return;
            }

            // Copy is offered only while at least one item is selected.
            e.CanExecute = listView.SelectedItems.Count > 0;
        }
    }
}
