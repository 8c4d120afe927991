/*
 * Lets UI elements opt into automatic keyboard focus through attached properties. When an
 * element's FocusMode crosses between enabled and disabled, as judged by IsAutoFocusEnabled, the
 * element is added to or removed from an AutoFocusManager. That manager is shared by every element
 * under the same logical-tree root and is cached on both the root and the element through a
 * private attached property. The manager wraps each element in a queue entry and listens for its
 * IsFocusableChanged event. On any such change, if keyboard focus is not on a usable auto-focus
 * element, it tries the waiting, focusable entries in ascending FocusOrder until one takes focus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using JetBrains.Annotations;
using ObroRo.CSS.ToolBox.Events;

namespace ObroRo.Common.Presentation.Behaviors
{
    public static class AutoFocusBehavior
    {
        /// <summary>
        /// The default is Disabled. A change that leaves IsAutoFocusEnabled the same for old and
        /// new value does nothing in the change callback.
        /// </summary>
        [PublicAPI]
        public static readonly DependencyProperty FocusModeProperty =
            DependencyProperty.RegisterAttached("FocusMode", typeof (AutoFocusMode), typeof (AutoFocusBehavior),
                                                new UIPropertyMetadata(AutoFocusMode.Disabled, FocusMode_OnChanged));

        /// <summary>
        /// Lower values are tried first and the default is 0. Equal values keep the order in which
        /// elements were registered, because OrderBy is a stable sort.
        /// </summary>
        [PublicAPI]
        public static readonly DependencyProperty FocusOrderProperty =
            DependencyProperty.RegisterAttached("FocusOrder", typeof (int), typeof (AutoFocusBehavior),
                                                new UIPropertyMetadata(0));

        private static readonly DependencyProperty FocusManagerProperty =
            DependencyProperty.RegisterAttached("FocusManager", typeof (AutoFocusManager), typeof (AutoFocusBehavior),
                                                new UIPropertyMetadata(null));

        public static AutoFocusMode GetFocusMode(DependencyObject target)
        {
            return (AutoFocusMode) target.GetValue(FocusModeProperty);
        }

        public static void SetFocusMode(DependencyObject target, AutoFocusMode value)
        {
            target.SetValue(FocusModeProperty, value);
        }

        public static int GetFocusOrder(DependencyObject target)
        {
            return (int) target.GetValue(FocusOrderProperty);
        }

        public static void SetFocusOrder(DependencyObject target, int value)
        {
            target.SetValue(FocusOrderProperty, value);
        }

        private static AutoFocusManager GetFocusManager(DependencyObject target)
        {
            return (AutoFocusManager) target.GetValue(FocusManagerProperty);
        }

        private static void SetFocusManager(DependencyObject target, AutoFocusManager value)
        {
            target.SetValue(FocusManagerProperty, value);
        }

        private static void FocusMode_OnChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            var element = target as UIElement;
            var oldIsAutoFocus = ((AutoFocusMode) args.OldValue).IsAutoFocusEnabled();
            var newIsAutoFocus = ((AutoFocusMode) args.NewValue).IsAutoFocusEnabled();
            if (element == null || oldIsAutoFocus == newIsAutoFocus) return;

            if (newIsAutoFocus)
            {
                var manager = GetOrCreateFocusManager(element);
                manager.AddElement(element);
            }
            else
            {
                // Disabling leaves the cached manager on the element, so enabling again reuses
                // that same manager.
                var manager = GetFocusManager(element);
                if (manager != null) manager.RemoveElement(element);
            }
        }

        /// <summary>
        /// Returns the element's cached manager if it has one, without looking at where the element
        /// now sits in the tree. Otherwise it finds the scope root, creates a manager there if the
        /// root has none, and caches it on the element. Example: two buttons whose topmost logical
        /// ancestor is the same Window both resolve to the Window's manager, so they share one
        /// queue.
        /// </summary>
        private static AutoFocusManager GetOrCreateFocusManager(DependencyObject element)
        {
            var manager = GetFocusManager(element);
            if (manager == null)
            {
                var scopeRoot = GetScopeRoot(element);
                manager = GetFocusManager(scopeRoot);
                if (manager == null)
                {
                    manager = new AutoFocusManager();
                    SetFocusManager(scopeRoot, manager);
                }
                SetFocusManager(element, manager);
            }
            return manager;
        }

        /// <summary>
        /// Climbs LogicalTreeHelper.GetParent until it returns null. An element with no logical
        /// parent at that moment is its own root and gets a manager of its own.
        /// </summary>
        private static DependencyObject GetScopeRoot(DependencyObject element)
        {
            if (element == null) throw new ArgumentNullException("element");

            DependencyObject parent;
            while ((parent = LogicalTreeHelper.GetParent(element)) != null)
                element = parent;

            return element;
        }
    }

    /// <summary>
    /// Holds the registered entries of one scope and decides which of them receives focus.
    /// </summary>
    internal class AutoFocusManager
    {
        private readonly List<AutoFocusQueueEntry> _focusQueue;

        public AutoFocusManager()
        {
            _focusQueue = new List<AutoFocusQueueEntry>();
        }

        /// <summary>
        /// Prunes entries whose Element is null before adding. There is no duplicate check here;
        /// FocusMode_OnChanged calls this only on a disabled-to-enabled transition.
        /// </summary>
        public void AddElement(UIElement element)
        {
            CleanupQueue();

            var entry = new AutoFocusQueueEntry(element);
            entry.IsFocusableChanged += Entry_OnIsFocusableChanged;
            _focusQueue.Add(entry);
        }

        public void RemoveElement(UIElement element)
        {
            if (element == null) throw new ArgumentNullException("element");

            CleanupQueue();

            // Matches by reference and removes only the first match. The handler is detached
            // before removal, so the removed entry can no longer trigger focusing.
            var index = _focusQueue.FindIndex(e => ReferenceEquals(e.Element, element));
            if (index >= 0)
            {
                _focusQueue[index].IsFocusableChanged -= Entry_OnIsFocusableChanged;
                _focusQueue.RemoveAt(index);
            }
        }

        private void CleanupQueue()
        {
            _focusQueue.RemoveAll(x => x.Element == null);
        }

        /// <summary>
        /// Runs when any entry changes, in either direction. Focus moves only when nothing has
        /// keyboard focus, the focused element is not focusable by the entry's rule, or its
        /// FocusMode is Disabled. An element that never set FocusMode reads as Disabled, so focus
        /// on an ordinary control is also taken over.
        /// </summary>
        private void Entry_OnIsFocusableChanged(object sender, PropertyChangedEventArgs<bool> e)
        {
            var currentFocusedElement = Keyboard.FocusedElement as UIElement;
            if (currentFocusedElement == null ||
                AutoFocusBehavior.GetFocusMode(currentFocusedElement) == AutoFocusMode.Disabled ||
                !AutoFocusQueueEntry.IsElementFocusable(currentFocusedElement))
            {
                AutoFocusElement();
            }
        }

        private void AutoFocusElement()
        {
            // Entries must be both focusable and waiting for focus. The loop stops at the first
            // entry whose Focus() returns true, so later entries are tried only when earlier ones
            // decline.
            var orderedAutoFocusEntries = _focusQueue.Where(x => x.IsFocusable && x.IsWaitingForFocus)
                .OrderBy(x => x.FocusOrder);

            foreach (var entry in orderedAutoFocusEntries)
            {
                if (entry.Focus()) break;
            }
        }
    }
}
