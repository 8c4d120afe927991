/*
 * Runs a three-argument action on a thread-pool thread. The caller does not wait, and nothing here
 * catches an exception thrown by the action.
 */
#region Using

using System;
using System.Threading;

#endregion Using

namespace ObroRo.CodeStatDataModel.Utils.TaskManager
{
    internal static class BackgroundTaskManager
    {
        public static void QueueBackgroundTask<T1, T2, T3>(Action<T1, T2, T3> task, T1 parameter1, T2 parameter2, T3 parameter3)
        {
            ThreadPool.QueueUserWorkItem(state => task(parameter1, parameter2, parameter3));
        }
    }
}
