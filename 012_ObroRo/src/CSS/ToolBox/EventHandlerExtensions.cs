/*
 * Event helpers: weak wrappers that call an instance handler only while its target object is
 * alive, name-filtered PropertyChanged subscriptions, and raising a handler through a WPF
 * dispatcher when one is given. The weak wrappers validate the handler, keep its target in a
 * WeakReference, and call the method through a compiled delegate that takes the target as a
 * parameter, so the returned handler holds no strong reference to the target.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace ObroRo.CSS.ToolBox
{
    public static class EventHandlerExtensions
    {
        #region EventHanders wrappers

        /// <summary>
        /// Builds (target, sender, args) =&gt; ((targetType)target).targetMethod(sender, args) and
        /// compiles it; the target is a parameter, not a captured value, which lets the caller stay
        /// weak. Compilation happens on every AsWeakHandler call.
        /// </summary>
        private static Action<object, object, TEventArgs> CompileHandlerCaller<TEventArgs>(Type targetType, MethodInfo targetMethod) where TEventArgs : EventArgs
        {
            var targetExpr = Expression.Parameter(typeof(object), "target");
            var castTargetExpr = Expression.Convert(targetExpr, targetType);
            var senderExpr = Expression.Parameter(typeof(object), "sender");
            var argsExpr = Expression.Parameter(typeof(TEventArgs), "args");
            var callExpr = Expression.Call(castTargetExpr, targetMethod, senderExpr, argsExpr);
            return Expression.Lambda<Action<object, object, TEventArgs>>(callExpr, targetExpr, senderExpr, argsExpr).Compile();
        }

        public static EventHandler<TEventArgs> AsWeakHandler<TEventArgs>(this EventHandler<TEventArgs> strongHandler, object strongTarget) 
            where TEventArgs : EventArgs
        {
            ValidateAsWeakHandlerParams(strongHandler, strongTarget);

            var weakTarget = new WeakReference(strongTarget);
            // The cast uses the target's runtime type, so the handler method must be callable on
            // that type.
            Action<object, object, TEventArgs> handlerCaller = CompileHandlerCaller<TEventArgs>((strongTarget.GetType()), strongHandler.Method);
            EventHandler<TEventArgs> invoker = (sender, args) =>
            {
                object target = weakTarget.Target;
                // Once the target is collected the wrapper does nothing, but it stays attached to
                // whatever event it was added to.
                if (target != null)
                    handlerCaller(target, sender, args);
            };
            return invoker;
        }

        public static EventHandler AsWeakHandler(this EventHandler strongHandler, object strongTarget)
        {
            ValidateAsWeakHandlerParams(strongHandler, strongTarget);

            var weakTarget = new WeakReference(strongTarget);
            Action<object, object, EventArgs> handlerCaller = CompileHandlerCaller<EventArgs>((strongTarget.GetType()), strongHandler.Method);
            EventHandler invoker = (sender, args) =>
            {
                object target = weakTarget.Target;
                if (target != null)
                    handlerCaller(target, sender, args);
            };
            return invoker;
        }

        private static void ValidateAsWeakHandlerParams(Delegate strongHandler, object strongTarget)
        {
            if (strongHandler == null)
                throw new ArgumentNullException("strongHandler");

            if (strongTarget == null)
                throw new ArgumentNullException("strongTarget");

            // The handler must be an instance delegate on strongTarget itself; a static method has
            // a null Target and is rejected, as is a lambda whose closure object differs.
            if (!ReferenceEquals(strongHandler.Target, strongTarget))
                throw new ArgumentException(Resources.NonLocalizableStrings.InvalidTargerError,
                                            "strongHandler");

            // Only strongHandler.Method is compiled, which would cover just one method of a
            // combined delegate, so those are refused.
            if (strongHandler.GetInvocationList().Length > 1)
                throw new ArgumentException(Resources.NonLocalizableStrings.MulticastDelegatesAreNotSupportedError,
                                            "strongHandler");
        }

        public static void RegisterPropertyChangedHandler(this INotifyPropertyChanged source, string propertyName, PropertyChangedEventHandler handler)
        {
            if (handler == null) throw new ArgumentNullException("handler");
            if (String.IsNullOrEmpty(propertyName)) throw new ArgumentNullException("propertyName");
            // Names are compared exactly, so a notification whose PropertyName is null or empty,
            // the usual signal for all properties, does not reach the handler.
            source.PropertyChanged += (s, e) => { if (e.PropertyName == propertyName) handler(s, e); };
        }

        public static void RegisterPropertyChangedHandler(this INotifyPropertyChanged source, string propertyName, Action handler)
        {
            if (handler == null) throw new ArgumentNullException("handler");
            source.RegisterPropertyChangedHandler(propertyName, (s, e) => handler());
        }

        #endregion EventHanders wrappers

        #region Cross-threading event handler invoke

        /// <summary>
        /// Checks event for invoke requirement is necessary and invokes handler with appropriate dispatcher.
        /// </summary>
        /// <typeparam name="TEventArgs"></typeparam>
        /// <param name="dispatcher"></param>
        /// <param name="handler"></param>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public static void InvokeEventHandlerWithDispatcher<TEventArgs>(this System.Windows.Threading.Dispatcher dispatcher,
            EventHandler<TEventArgs> handler, object sender, TEventArgs eventArgs) where TEventArgs : EventArgs
        {
            // A null handler, the state of an event with no subscribers, makes this a no-op.
            if (handler == null) return;

            Action invokeHandler = () => handler(sender, eventArgs);

            // Without a dispatcher the handler runs synchronously on the calling thread.
            if (dispatcher != null)
                dispatcher.InvokeWithAccessCheck(invokeHandler, null);
            else
                invokeHandler();
        }
        #endregion Cross-threading event handler invoke

    }
}
