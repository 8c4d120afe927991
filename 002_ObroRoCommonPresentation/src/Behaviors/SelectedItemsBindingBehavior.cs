/*
 * Binds an IList to a ListBox through the attached SelectedItems property. Each change on a
 * ListBox detaches and disposes the CollectionSynchronizer built for the previous list. For a
 * non-null list it then creates a new one over that list and a SelectedItemsWrapper of the
 * ListBox. The wrapper is created once per ListBox and reused across list changes, and setting the
 * list to null disposes and removes it. Both helpers are kept in private attached properties on
 * the ListBox itself.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using JetBrains.Annotations;
using ObroRo.Common.Presentation.Core;

namespace ObroRo.Common.Presentation.Behaviors
{
    public static class SelectedItemsBindingBehavior
    {
        [PublicAPI]
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.RegisterAttached("SelectedItems", typeof (IList), typeof (SelectedItemsBindingBehavior),
                                                new UIPropertyMetadata(null, OnSelectedItemsChanged));

        private static readonly DependencyProperty CollectionSynchronizerProperty =
            DependencyProperty.RegisterAttached("CollectionSynchronizer", typeof (CollectionSynchronizer),
                                                typeof (SelectedItemsBindingBehavior),
                                                new PropertyMetadata(null));

        private static readonly DependencyProperty SelectedItemsWrapperProperty =
            DependencyProperty.RegisterAttached("SelectedItemsWrapper", typeof (SelectedItemsWrapper),
                                                typeof (SelectedItemsBindingBehavior),
                                                new PropertyMetadata(null));

        [PublicAPI]
        public static IList GetSelectedItems([NotNull] DependencyObject obj)
        {
            return (IList) obj.GetValue(SelectedItemsProperty);
        }

        [PublicAPI]
        public static void SetSelectedItems([NotNull] DependencyObject obj, [CanBeNull] IList value)
        {
            obj.SetValue(SelectedItemsProperty, value);
        }

        private static CollectionSynchronizer GetCollectionSynchronizer([NotNull] DependencyObject obj)
        {
            return (CollectionSynchronizer) obj.GetValue(CollectionSynchronizerProperty);
        }

        private static void SetCollectionSynchronizer([NotNull] DependencyObject obj,
                                                      [CanBeNull] CollectionSynchronizer value)
        {
            obj.SetValue(CollectionSynchronizerProperty, value);
        }

        private static SelectedItemsWrapper GetSelectedItemsWrapper([NotNull] DependencyObject obj)
        {
            return (SelectedItemsWrapper) obj.GetValue(SelectedItemsWrapperProperty);
        }

        private static void SetSelectedItemsWrapper([NotNull] DependencyObject obj,
                                                    [CanBeNull] SelectedItemsWrapper value)
        {
            obj.SetValue(SelectedItemsWrapperProperty, value);
        }

        private static void OnSelectedItemsChanged(
            [NotNull] DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            // Only ListBox and its subclasses are handled; on any other element the value is
            // stored but has no effect.
            var owner = sender as ListBox;
            if (owner == null || ReferenceEquals(args.OldValue, args.NewValue)) return;

            var synchronizer = GetCollectionSynchronizer(sender);
            if (synchronizer != null)
            {
                // The property is cleared before Dispose, so it never holds a disposed
                // synchronizer. The old synchronizer is torn down on every real change, including
                // one to null.
                SetCollectionSynchronizer(sender, null);
                synchronizer.Dispose();
            }

            var newIList = (IList) args.NewValue;
            var selectedItemsWrapper = GetSelectedItemsWrapper(sender);
            if (newIList != null)
            {
                if (selectedItemsWrapper == null)
                {
                    selectedItemsWrapper = new SelectedItemsWrapper(owner);
                    SetSelectedItemsWrapper(sender, selectedItemsWrapper);
                }

                // The wrapper must exist before this line, because the new synchronizer is given
                // it together with the bound list.
                SetCollectionSynchronizer(sender, new CollectionSynchronizer(newIList, selectedItemsWrapper, true));
            }
            else
            {
                // The synchronizer that used this wrapper was already disposed above, so the
                // wrapper is disposed only after it.
                if (selectedItemsWrapper != null)
                {
                    SetSelectedItemsWrapper(sender, null);
                    selectedItemsWrapper.Dispose();
                }
            }
        }
    }
}
