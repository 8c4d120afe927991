using System;
using System.Windows.Threading;

namespace ObroRo.CSS.ToolBox
{
    public static class DispatcherExtensions
    {
        /// <summary>
        /// Calls the method at once on the dispatcher's own thread, otherwise through a blocking
        /// Invoke on that thread.
        /// </summary>
        public static object InvokeWithAccessCheck(this Dispatcher dispatcher, Delegate method, params object[] args)
        {
            if (dispatcher.CheckAccess())
            {
                return method.DynamicInvoke(args);
            }

            return dispatcher.Invoke(method, args);
        }
    }
}
