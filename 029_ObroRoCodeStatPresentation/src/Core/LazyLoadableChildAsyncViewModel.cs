/*
 * Serves as the base for child view models whose data loads on demand. RequestLoad moves the state
 * from NotLoaded to LoadingIsInProgress and calls the derived LoadAsync, and the derived class
 * reports the outcome through SetLoadingFinished. Callers use RunWhenLoaded to run work now or to
 * queue it until loading succeeds. One lock object guards every state change and the queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.Common.Presentation.MVVMCore;

namespace ObroRo.CodeStat.Presentation.Core
{
    /// <summary>
    /// Model state machine is the following:
    /// <code>
    /// NotLoaded -> RequestLoad() -> LoadingIsInProgress -> LoadingFailed|LoadedSuccessfully.
    /// </code>
    /// </summary>
    public abstract class LazyLoadableChildAsyncViewModel : ChildAsyncViewModel
    {
        #region enums

        public enum LazyViewModelState
        {
            NotLoaded,
            LoadingIsInProgress,
            LoadedSuccessfully,
            LoadingFailed
        }

        #endregion

        #region constructor

        protected LazyLoadableChildAsyncViewModel(IRootContext rootContext)
            : base(rootContext)
        {
        }
        
        #endregion

        #region methods


        #region data loading management

        /// <summary>
        /// If NotLoaded initiates data load and returns true, otherwise returns false
        /// </summary>
        public bool RequestLoad()
        {
            lock (_locker)
            {
                // Only the first request made from NotLoaded starts a load. Concurrent or later
                // calls return false without starting another one.
                if (State != LazyViewModelState.NotLoaded)
                {
                    return false;
                }

                State = LazyViewModelState.LoadingIsInProgress;
            }

            // Runs after the lock is released, so the load itself does not hold up other threads
            // that check or change the state.
            LoadAsync();

            return true;
        }
        /// <summary>
        /// Implementations must eventually call SetLoadingFinished, because queued tasks run only
        /// from there.
        /// </summary>
        protected abstract void LoadAsync();

        protected void SetLoadingFinished(bool loadingFailed = false, string loadingError = null)
        {
            IEnumerable<Action> methodsToRunWhenLoaded;

            lock (_locker)
            {

                // Finishing is valid only from NotLoaded or LoadingIsInProgress, so a second
                // finish call for the same load throws.
                if (!IsNotLoadedOrInProgress)
                {
                    throw new InvalidOperationException();
                }

                if (loadingFailed)
                {
                    State = LazyViewModelState.LoadingFailed;

                    LoadingError = loadingError;

                    // On failure the queue is dropped, so tasks waiting for the data never run.
                    _deferredTasks = null;
                }
                else
                {
                    State = LazyViewModelState.LoadedSuccessfully;
                }

                // The queue is taken and cleared inside the lock but run after the lock is
                // released. This lets each queued task run exactly once without holding the lock,
                // and a task may call back into this object.
                methodsToRunWhenLoaded = _deferredTasks ?? Enumerable.Empty<Action>();
                _deferredTasks = null;
            }

            foreach (var task in methodsToRunWhenLoaded)
            {
                task();
            }
        }

        protected void SetLoadingInProgress()
        {
            lock (_locker)
            {
                // Allows a load to restart from any state except LoadingIsInProgress, for example
                // a retry after LoadingFailed or a reload after LoadedSuccessfully. Tasks queued
                // from then on wait for the next SetLoadingFinished.
                if (   State != LazyViewModelState.NotLoaded
                    && State != LazyViewModelState.LoadingFailed
                    && State != LazyViewModelState.LoadedSuccessfully)
                {
                    throw new InvalidOperationException();
                }

                State = LazyViewModelState.LoadingIsInProgress;
            }
        }

        /// <returns>
        /// Returns false if its not yet the time to run the specified task or loading has failed. Otherwise, if the task has successfully run, returns true.
        /// </returns>
        public bool RunWhenLoaded(Action task)
        {
            lock (_locker)
            {
                // RunWhenLoaded does not start loading itself. A task queued in NotLoaded waits
                // until someone calls RequestLoad and the load succeeds.
                if (IsNotLoadedOrInProgress)
                {
                    AddDeferredTask(task);

                    return false;
                }

                // After a failed load the task is discarded rather than queued.
                if (IsLoadingFailed)
                {
                    return false;
                }
            }

            // Runs on the calling thread, outside the lock.
            task();

            return true;
        }

        private void AddDeferredTask(Action task)
        {
            // The lock is re-entered when called from RunWhenLoaded. Monitor locks are reentrant,
            // so this does not deadlock.
            lock(_locker)
            {
                if (_deferredTasks == null)
                {
                    _deferredTasks = new List<Action>();
                }
                
                _deferredTasks.Add(task);
            }
        }
        #endregion

        #endregion

        #region properties

        public LazyViewModelState State
        {
            get { return _state; }
            private set { ChangeValueProperty("State", ref _state, value); }
        }

        [DependsOnProperty("State")]
        public bool IsNotLoadedOrInProgress
        {
            get { return State == LazyViewModelState.NotLoaded || State == LazyViewModelState.LoadingIsInProgress; }
        }

        [DependsOnProperty("State")]
        public bool IsSuccessfullyLoaded
        {
            get { return State == LazyViewModelState.LoadedSuccessfully; }
        }

        [DependsOnProperty("State")]
        public bool IsLoadingFailed
        {
            get { return State == LazyViewModelState.LoadingFailed; }
        }

        public string LoadingError
        {
            get { return _loadingError; }
            private set { ChangeRefProperty("LoadingError", ref _loadingError, value); }
        }

        #endregion

        #region data

        private readonly object _locker = new object();

        private LazyViewModelState _state;
        private string _loadingError;
        private List<Action> _deferredTasks;

        #endregion
    }
}
