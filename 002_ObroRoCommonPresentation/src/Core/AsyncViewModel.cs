using ObroRo.Common.Presentation.EventArgs;
using ObroRo.Common.Presentation.MVVMCore;

namespace ObroRo.Common.Presentation.Core
{
    /// <summary>
    /// View model that can execute asynchronous tasks
    /// </summary>
    public class AsyncViewModel : ViewModelBase
    {
        /// <summary>
        /// Never null after construction: either the supplied manager or one created here.
        /// </summary>
        private readonly AsyncTaskManager _asyncTaskManager;
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="asyncTaskManager">Manager that takes care of asynchronous task execution</param>
        protected AsyncViewModel(AsyncTaskManager asyncTaskManager = null)
        {   
            // Only a manager created here is wired to ProcessException. This instance does not
            // subscribe to failures of a supplied manager.
            if (asyncTaskManager == null)
            {
                _asyncTaskManager = new AsyncTaskManager();

                _asyncTaskManager.AsyncTaskFailed += AsyncTaskManagerAsyncTaskFailed;
            }
            else
            {
                _asyncTaskManager = asyncTaskManager;
            }
        }

        /// <summary>
        /// Handles an exception thrown during an async task execution.
        /// </summary>
        private void AsyncTaskManagerAsyncTaskFailed(object sender, OperationFailedEventArgs e)
        {
            ProcessException(e.Error, null);
        }
        
        /// <summary>
        /// Async task mangager of this instance
        /// </summary>
        public AsyncTaskManager AsyncTaskManager
        {
            get { return _asyncTaskManager; }
        }
    }
}
