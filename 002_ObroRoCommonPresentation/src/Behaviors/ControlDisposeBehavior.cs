/*
 * Ties the lifetime of a disposable element to an owner that raises a Disposed event. Setting the
 * public Owner on an IDisposable target copies it into the private ActualOwner. A null Owner is
 * ignored, though, while KeepLastOwner is true, which is its default. Each ActualOwner change
 * unhooks the stored Disposed handler from the previous owner. It then either hooks a new handler
 * on the new owner or, when the new value is null, disposes the target at once. The handler holds
 * the target only through a weak reference and disposes it on the target's own dispatcher thread.
 */
using System;
using System.Windows;
using JetBrains.Annotations;
using ObroRo.CSS.ToolBox;

namespace ObroRo.Common.Presentation.Behaviors
{
    public static class ControlDisposeBehavior
    {
        /// <summary>
        /// Stores the exact delegate subscribed to the owner, because unsubscribing needs that same
        /// instance; a newly built lambda would not match it.
        /// </summary>
        private static readonly DependencyProperty ActualOwnerDisposedHandlerProperty =
            DependencyProperty.RegisterAttached("ActualOwnerDisposedHandler", typeof (EventHandler),
                                                typeof (ControlDisposeBehavior), new PropertyMetadata(null));

        private static readonly DependencyProperty ActualOwnerProperty =
            DependencyProperty.RegisterAttached("ActualOwner", typeof (INotifyDisposed), typeof (ControlDisposeBehavior),
                                                new PropertyMetadata(null, ActualOwnerChanged));

        [PublicAPI]
        public static readonly DependencyProperty OwnerProperty =
            DependencyProperty.RegisterAttached("Owner", typeof (INotifyDisposed), typeof (ControlDisposeBehavior),
                                                new PropertyMetadata(null, OwnerChanged));

        /// <summary>
        /// Read whenever Owner changes. True keeps the last non-null owner when Owner is cleared;
        /// false lets clearing Owner dispose the target immediately.
        /// </summary>
        [PublicAPI]
        public static readonly DependencyProperty KeepLastOwnerProperty =
            DependencyProperty.RegisterAttached("KeepLastOwner", typeof (bool), typeof (ControlDisposeBehavior),
                                                new PropertyMetadata(true));

        private static EventHandler GetActualOwnerDisposedHandler(DependencyObject target)
        {
            return (EventHandler) target.GetValue(ActualOwnerDisposedHandlerProperty);
        }

        private static void SetActualOwnerDisposedHandler(DependencyObject target, EventHandler value)
        {
            target.SetValue(ActualOwnerDisposedHandlerProperty, value);
        }

        private static void SetActualOwner(DependencyObject target, INotifyDisposed value)
        {
            target.SetValue(ActualOwnerProperty, value);
        }

        public static INotifyDisposed GetOwner(DependencyObject target)
        {
            return (INotifyDisposed) target.GetValue(OwnerProperty);
        }

        public static void SetOwner(DependencyObject target, INotifyDisposed value)
        {
            target.SetValue(OwnerProperty, value);
        }

        public static bool GetKeepLastOwner(DependencyObject target)
        {
            return (bool) target.GetValue(KeepLastOwnerProperty);
        }

        public static void SetKeepLastOwner(DependencyObject target, bool value)
        {
            target.SetValue(KeepLastOwnerProperty, value);
        }

        /// <summary>
        /// Example: setting Owner to A and then to B moves the subscription from A to B. Setting it
        /// to null while KeepLastOwner is true then changes nothing, so disposing B still disposes
        /// the target. Targets that are not IDisposable are ignored, and ActualOwner is set only
        /// here, so the IDisposable casts further on hold.
        /// </summary>
        private static void OwnerChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            var disposable = target as IDisposable;

            var oldOwner = (INotifyDisposed) args.OldValue;
            var newOwner = (INotifyDisposed) args.NewValue;

            if (disposable == null || ReferenceEquals(oldOwner, newOwner)) return;

            if (newOwner != null || !GetKeepLastOwner(target)) SetActualOwner(target, newOwner);
        }

        private static void ActualOwnerChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            var oldActualOwner = (INotifyDisposed) args.OldValue;
            var newActualOwner = (INotifyDisposed) args.NewValue;
            if (ReferenceEquals(oldActualOwner, newActualOwner)) return;
            UpdateActualOwner(target, oldActualOwner, newActualOwner);
        }

        private static void UpdateActualOwner(DependencyObject target, INotifyDisposed oldOwner,
                                              INotifyDisposed newOwner)
        {
            // The old handler is removed first, so a replaced owner's later disposal no longer
            // reaches the target.
            if (oldOwner != null) RemoveDisposedHandler(target, oldOwner);

            if (newOwner != null)
                AddDisposedHandler(target, newOwner);
            else
                ((IDisposable) target).Dispose();
        }

        private static void AddDisposedHandler(DependencyObject target, INotifyDisposed owner)
        {
            var weakTarget = new ObroRo.CSS.ToolBox.WeakReference<IDisposable>((IDisposable) target);

            EventHandler actualOwnerDisposedHandler = (s, e) =>
                {
                    // A null Target means the weak reference no longer yields the target, so there
                    // is nothing to dispose.
                    var unmanagedResource = weakTarget.Target;
                    if (unmanagedResource == null) return;

                    var dispatcherObject = unmanagedResource as System.Windows.Threading.DispatcherObject;
                    // Disposes inline when the target has no dispatcher or the current thread owns
                    // it. Otherwise it queues Dispose with BeginInvoke, so the owner's Disposed
                    // call returns before the target is disposed.
                    if (dispatcherObject == null || dispatcherObject.CheckAccess()) unmanagedResource.Dispose();
                    else dispatcherObject.Dispatcher.BeginInvoke(new Action(unmanagedResource.Dispose));
                };

            SetActualOwnerDisposedHandler(target, actualOwnerDisposedHandler);
            owner.Disposed += actualOwnerDisposedHandler;
        }

        private static void RemoveDisposedHandler(DependencyObject target, INotifyDisposed owner)
        {
            var actualOwnerDisposedHandler = GetActualOwnerDisposedHandler(target);
            owner.Disposed -= actualOwnerDisposedHandler;
        }
    }
}
