using System;
using System.Windows;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.Events;

namespace ObroRo.Common.Presentation.Behaviors
{
    /// <summary>
    /// Holds auto focus behavior related per queue entry information and logic.
    /// </summary>
    internal sealed class AutoFocusQueueEntry : IDisposable
    {
        #region Private fields

        /// <summary>
        /// A weak reference keeps the queue from holding the element alive. Element returns null
        /// once it has been collected.
        /// </summary>
        private readonly ObroRo.CSS.ToolBox.WeakReference<UIElement> _element;
        private bool _isFocusable;
        /// <summary>
        /// A new entry starts out waiting for focus.
        /// </summary>
        private bool _isWaitingForFocus = true;

        #endregion

        #region Construction and finalization

        /// <summary>
        /// Initializes a new instance of <see cref="AutoFocusQueueEntry"/> class.
        /// </summary>
        /// <param name="element">Tracked element.</param>
        public AutoFocusQueueEntry(UIElement element)
        {
            _element = new ObroRo.CSS.ToolBox.WeakReference<UIElement>(element);
            // Handlers are attached before the first focusability check, so a change that happens
            // right after construction is not missed.
            RegisterEventHandlers();
            UpdateIsFocusable();
        }

        #endregion

        #region IsFocusableChanged

        /// <summary>
        /// Occurs when IsFocusable property is changed.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<bool>> IsFocusableChanged;

        /// <summary>
        /// Invokes the <see cref="IsFocusableChanged"/> event.
        /// </summary>
        /// <param name="newValue">Current IsFocusable value.</param>
        public void InvokeIsFocusableChanged(bool newValue)
        {
            var handler = IsFocusableChanged;
            // The old value is taken as the negation, which holds because the IsFocusable setter
            // raises only on an actual change.
            if (handler != null) handler(this, new PropertyChangedEventArgs<bool>(!newValue, newValue));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Performs cleanup.
        /// </summary>
        public void Dispose()
        {
            // If the element was already collected there is nothing to detach.
            UnregisterEventHandlers();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets tracked element.
        /// </summary>
        public UIElement Element
        {
            get { return _element.Target; }
        }

        /// <summary>
        /// Gets a value indicating whether tracked element is focusable and is waiting to be focused.
        /// </summary>
        public bool IsFocusable
        {
            get { return _isFocusable; }
            set
            {
                if (_isFocusable == value) return;
                _isFocusable = value;
                InvokeIsFocusableChanged(value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether tracked element is waiting to be focused.
        /// True is returned when element is invisible, disabled, or not loaded.
        /// </summary>
        public bool IsWaitingForFocus
        {
            get { return _isWaitingForFocus; }
        }

        /// <summary>
        /// Gets the focus order of tracked element.
        /// </summary>
        public int FocusOrder
        {
            get
            {
                var element = Element;
                // A collected element reports int.MinValue as its focus order.
                return element != null ? AutoFocusBehavior.GetFocusOrder(element) : int.MinValue;
            }
        }

        /// <summary>
        /// Focuses current tracked element and resets waiting status if element is focused.
        /// </summary>
        /// <returns>True if element was successfully focused; otherwise false.</returns>
        public bool Focus()
        {
            var result = false;

            var element = Element;
            if (element != null) result = element.Focus();

            // Waiting is cleared only when focus succeeds. A failed attempt leaves the entry
            // waiting.
            if (result) _isWaitingForFocus = false;

            return result;
        }

        /// <summary>
        /// Checks if element is focusable.
        /// </summary>
        /// <param name="element">Element to check.</param>
        /// <returns>True is returned if <see cref="UIElement"/> is focusable; otherwise false is returned.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="element"/> is null.</exception>
        public static bool IsElementFocusable(UIElement element)
        {
            if (element == null) throw new ArgumentNullException("element");
            // A UIElement that is not a FrameworkElement has no load state and counts as loaded.
            return element.IsEnabled && element.IsVisible && (!(element is FrameworkElement) || ((FrameworkElement)element).IsLoaded);
        }

        #endregion

        private void UpdateIsFocusable()
        {
            var element = Element;
            IsFocusable = element != null && IsElementFocusable(element);
        }

        private void RegisterEventHandlers()
        {
            var element = Element;
            if (element != null)
            {
                element.IsVisibleChanged += Element_OnIsVisibleChanged;
                element.IsEnabledChanged += Element_OnIsEnabledChanged;
            }

            // A null element casts to null here, so no load handlers are attached.
            var frameworkElement = element as FrameworkElement;
            if (frameworkElement != null)
            {
                frameworkElement.Loaded += Element_OnIsLoadedChanged;
                // Loaded and Unloaded share one handler. Either one restarts waiting and rechecks
                // focusability.
                frameworkElement.Unloaded += Element_OnIsLoadedChanged;
            }
        }

        private void UnregisterEventHandlers()
        {
            var element = Element;
            if (element != null)
            {
                element.IsVisibleChanged -= Element_OnIsVisibleChanged;
                element.IsEnabledChanged -= Element_OnIsEnabledChanged;
            }

            var frameworkElement = element as FrameworkElement;
            if (frameworkElement != null)
            {
                frameworkElement.Loaded -= Element_OnIsLoadedChanged;
                frameworkElement.Unloaded -= Element_OnIsLoadedChanged;
            }
        }

        private void Element_OnIsLoadedChanged(object sender, RoutedEventArgs e)
        {
            _isWaitingForFocus = true;
            UpdateIsFocusable();
        }

        private void Element_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldValue = (bool)e.OldValue;
            var newValue = (bool)e.NewValue;
            // Events with no real change are ignored, so waiting is not reset needlessly.
            if (oldValue == newValue) return;
            _isWaitingForFocus = true;
            UpdateIsFocusable();
        }

        private void Element_OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldValue = (bool)e.OldValue;
            var newValue = (bool)e.NewValue;
            if (oldValue == newValue) return;
            // Re-enabling restarts waiting only in WhenShownOrEnabled mode. Visibility and load
            // changes always restart it, but focusability is recomputed in every case.
            if (AutoFocusBehavior.GetFocusMode((DependencyObject)sender) == AutoFocusMode.WhenShownOrEnabled)
            {
                _isWaitingForFocus = true;
            }
            UpdateIsFocusable();
        }
    }
}
