using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using ObroRo.CSS.ToolBox;

namespace ObroRo.Common.Presentation.MVVMCore
{
    /// <summary>
    /// The base class that contains the common code shared by the delegate commands
    /// </summary>
    public abstract class DelegateCommandBase
    {
        private bool _isAutomaticRequeryDisabled;
        /// <summary>
        /// Subscribers are held only through weak entries; the list and, unless requery is
        /// disabled, CommandManager.RequerySuggested keep the proxies alive, not the handlers.
        /// </summary>
        private List<EventHandlerEntry> _canExecuteChangedHandlers;
        protected DelegateCommandBase(bool isAutomaticRequeryDisabled)
        {
            _isAutomaticRequeryDisabled = isAutomaticRequeryDisabled;
        }

        /// <summary>
        /// Raises the CanExecuteChanged event.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            OnCanExecuteChanged();
        }

        protected virtual void OnCanExecuteChanged()
        {
            CallHandlers();
        }
        private void CallHandlers()
        {
            if (null == _canExecuteChangedHandlers)
                return;

            // Handlers are collected into a snapshot before calling, so handlers that subscribe or
            // unsubscribe during the call do not disturb the loop.
            var handlerProxyArray = new EventHandler[_canExecuteChangedHandlers.Count];
            var handlerProxyCount = 0;

            // Get a list of all handler proxies.
            // Cleanup those that are already dead
            for (var handlerIndex = _canExecuteChangedHandlers.Count - 1; handlerIndex >= 0; handlerIndex--)
            {
                var handler = _canExecuteChangedHandlers[handlerIndex];
                if (!handler.IsAlive)
                {
                    RemoveHandlerAt(handlerIndex);
                }
                else
                {
                    handlerProxyArray[handlerProxyCount] = handler.HandlerProxy;
                    handlerProxyCount++;
                }
            }

            // Call every registered handler
            for (var i = 0; i < handlerProxyCount; i++)
            {
                var handler = handlerProxyArray[i];
                // The proxy ignores this sender and passes the command instead.
                handler(null, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Property to enable or disable CommandManager's automatic requery on this command
        /// </summary>
        public bool IsAutomaticRequeryDisabled
        {
            get
            {
                return _isAutomaticRequeryDisabled;
            }
            set
            {
                if (_isAutomaticRequeryDisabled != value)
                {
                    if (value)
                    {
                        RemoveHandlersFromRequerySuggested();
                    }
                    else
                    {
                        // Only live entries are registered again; dead ones are pruned later.
                        AddHandlersToRequerySuggested();
                    }
                    _isAutomaticRequeryDisabled = value;
                }
            }
        }

        #region Protected Methods

        protected abstract bool IsAlwaysCanExecute();

        #endregion

        #region Private Methods

        #region Helper methods

        /// <summary>
        /// Add all CanExecuteChanged handlers to CommandManager's RequerySuggested list
        /// </summary>
        private void AddHandlersToRequerySuggested()
        {
            if (_canExecuteChangedHandlers != null)
            {
                foreach (var handler in _canExecuteChangedHandlers)
                {
                    if (handler.IsAlive)
                    {
                        CommandManager.RequerySuggested += handler.HandlerProxy;
                    }
                }
            }
        }

        /// <summary>
        /// Remove all CanExecuteChanged handlers from CommandManager's RequerySuggested list
        /// </summary>
        private void RemoveHandlersFromRequerySuggested()
        {
            if (_canExecuteChangedHandlers != null)
            {
                foreach (var handler in _canExecuteChangedHandlers)
                {
                    // Removes every proxy, dead or alive; removing one that is not registered has
                    // no effect.
                    CommandManager.RequerySuggested -= handler.HandlerProxy;
                }
            }
        }

        /// <summary>
        /// Remove a CanExecuteChanged handler
        /// </summary>
        /// <param name="handler">the event handler</param>
        private void RemoveHandler(EventHandler handler)
        {
            if (_canExecuteChangedHandlers == null)
            {
                return;
            }

            for (var i = _canExecuteChangedHandlers.Count - 1; i >= 0; i--)
            {
                var entry = _canExecuteChangedHandlers[i];

                // Every removal also prunes entries whose handler was collected.
                if (!entry.IsAlive || entry.IsWeakHandlerEquals(handler))
                {
                    // If the handler was garbage collected or
                    // it was the one removed by the caller:
                    //  Remove the handler from the list
                    RemoveHandlerAt(i);
                }
            }
        }

        /// <summary>
        /// Remove the CanExecuteChanged handler at a given index
        /// </summary>
        /// <param name="index"></param>
        private void RemoveHandlerAt(int index)
        {
            var entry = _canExecuteChangedHandlers[index];
            _canExecuteChangedHandlers.RemoveAt(index);
            // Unregister only when AddHandler would have registered, keeping both lists in step.
            if (!_isAutomaticRequeryDisabled)
            {
                CommandManager.RequerySuggested -= entry.HandlerProxy;
            }
        }

        #endregion

        #endregion

        #region ICommand Members

        /// <summary>
        /// Handler for when we want to manually check if we want to execute
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                // Commands that can always execute keep no subscribers, so the handler is dropped
                // and a later remove finds nothing.
                if (IsAlwaysCanExecute())
                    return;

                // Add handler to CommandManager's RequerySuggested list
                // Add handler to WeakEvent list
                AddHandler(value);
            }
            remove
            {
                // Remove handler from WeakEvent list
                RemoveHandler(value);
            }
        }

        private void AddHandler(EventHandler handler)
        {
            if (_canExecuteChangedHandlers == null)
            {
                _canExecuteChangedHandlers = new List<EventHandlerEntry>(2);
            }

            var newHandler = new EventHandlerEntry(this, handler);
            _canExecuteChangedHandlers.Add(newHandler);

            //If automatic requery handling is disabled: Don't automatically register to requeries
            if (!_isAutomaticRequeryDisabled)
            {
                CommandManager.RequerySuggested += newHandler.HandlerProxy;
            }
        }

        private sealed class EventHandlerEntry
        {
            /// <summary>
            /// Only the delegate is held weakly, so a subscriber must keep its own reference to the
            /// delegate it passed, or the entry dies and stops firing.
            /// </summary>
            private readonly ObroRo.CSS.ToolBox.WeakReference<EventHandler> _weakHandler;
            private readonly EventHandler _handlerProxy;
            private readonly object _sender;

            public EventHandlerEntry(object sender, EventHandler handler)
            {
                _sender = sender;
                _weakHandler = new ObroRo.CSS.ToolBox.WeakReference<EventHandler>(handler);

                // One proxy instance per entry, so the same object is added to and removed from
                // RequerySuggested.
                _handlerProxy = new EventHandler(Execute);
            }

            private void Execute(object dummy, System.EventArgs args)
            {
                var handler = _weakHandler.Target;
                if (null != handler)
                {
                    handler(_sender, args);
                }
            }

            public bool IsAlive
            {
                get { return _weakHandler.IsAlive; }
            }

            public bool IsWeakHandlerEquals(EventHandler handler)
            {
                // A null handler never matches.
                return (null != handler) && (_weakHandler.Target == handler);
            }

            public EventHandler HandlerProxy
            {
                get { return _handlerProxy; }
            }
        }

        #endregion
    }
} /* ObroRo.Common.Presentation.MVVMCore */
