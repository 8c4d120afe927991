using System;
using System.Diagnostics;

namespace ObroRo.CSS.ToolBox.DebugUtils
{
    /// <summary>
    /// Logs exceptions that must not propagate, and keeps track of the instances that are created and
    /// not yet disposed while tracking is enabled.
    /// </summary>
    public static class DebugHelper
    {
        private static readonly object Locker = new object();
        private static readonly InstanceSet TrackedInstances = new InstanceSet();
        private static volatile bool _isTrackingEnabled;

        /// <summary>
        /// While false, TrackInstanceCreated and TrackInstanceDisposed do nothing.
        /// </summary>
        public static bool IsTrackingEnabled
        {
            get { return _isTrackingEnabled; }
            set { _isTrackingEnabled = value; }
        }

        /// <summary>
        /// Runs the action; an exception it throws is written to the application event log (to Trace when the
        /// log cannot be written) and not passed on.
        /// </summary>
        public static void LogExceptions(Action action)
        {
            try
            {
                action();
            }
            catch (Exception error)
            {
                try
                {
                    LogHelper.Logger.LogError(error, LogCategory.Diagnostic);
                }
                catch (Exception logError)
                {
                    Trace.TraceError(error.ToString());
                    Trace.TraceError(logError.ToString());
                }
            }
        }

        public static void TrackInstanceCreated(object instance)
        {
            if (!_isTrackingEnabled)
            {
                return;
            }

            lock (Locker)
            {
                TrackedInstances.Add(instance);
            }
        }

        public static void TrackInstanceDisposed(object instance)
        {
            if (!_isTrackingEnabled)
            {
                return;
            }

            lock (Locker)
            {
                TrackedInstances.Remove(instance);
            }
        }

        /// <summary>
        /// Writes a warning for every tracked instance that was created and not disposed, and starts the
        /// record afresh.
        /// </summary>
        public static void CheckInstancesDisposed()
        {
            InstanceSet.InstanceInfo[] leftovers;
            lock (Locker)
            {
                leftovers = TrackedInstances.GetItems();
                TrackedInstances.Clear();
            }

            foreach (var instanceInfo in leftovers)
            {
                LogExceptions(() => LogHelper.Logger.LogWarning(instanceInfo.ToString(), LogCategory.Diagnostic));
            }
        }
    }
}
