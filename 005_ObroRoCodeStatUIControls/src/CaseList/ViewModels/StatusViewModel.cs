/*
 * Tracks case counts and session details for a case-list status display. The database counts
 * (total, new, needs assistance) come only from RefreshAsync. It queries the repository session
 * through the async task manager and applies the results through private setters. It runs once at
 * construction and then on each timer tick while AutoRefresh is on. The list, selection and
 * excluded counts are plain values set from outside. A tick is skipped while any task is running,
 * so refreshes on this manager never overlap.
 */
using System;
using System.Windows.Threading;
using ObroRo.CodeStat.UI.Controls.Shared.ViewModels;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;

namespace ObroRo.CodeStat.UI.Controls.CaseList.ViewModels
{
    public class StatusViewModel : AsyncViewModel
    {
        /// <summary>
        /// Source of the counts and of the user name, database name and writability; checked for
        /// null in the constructor and never replaced.
        /// </summary>
        readonly IDatabaseRepositorySession _repositorySession;

        /// <summary>
        /// Drives auto-refresh. It is created disabled, so nothing repeats until AutoRefresh is set
        /// true, and its Interval also serves as RefreshInterval.
        /// </summary>
        readonly DispatcherTimer _refreshTimer;
        int _totalDatabaseCaseCount;
        int _totalCaseListCaseCount;
        int _selectedCaseCount;
        int _newCaseCount;
        int _needsAssistanceCaseCount;
        int _excludedCaseCount;

        /// <summary>
        /// Casting null selects the base constructor overload that takes an AsyncTaskManager.
        /// </summary>
        public StatusViewModel(IDatabaseRepositorySession repositorySession)
            : base((AsyncTaskManager)null)
        {
            if (repositorySession == null)
                throw new ArgumentNullException("repositorySession");

            _repositorySession = repositorySession;

            // TimeSpan(days, hours, minutes, seconds), so the default interval is five seconds.
            _refreshTimer = new DispatcherTimer
                                {
                                    Interval = new TimeSpan(0, 0, 0, 5)
                                };
            _refreshTimer.Tick += RefreshTimerTick;

            // Loads the counts once even while auto-refresh is off, so the display has values from
            // the start.
            RefreshAsync();
        }

        /// <summary>
        /// Skipping instead of queuing means a slow query only delays refreshes. With a 5-second
        /// interval and a 12-second query started at 0, the ticks at 5 and 10 seconds return early
        /// and the tick at 15 seconds starts the next query.
        /// </summary>
        void RefreshTimerTick(object sender, EventArgs e)
        {
            // If something's currently running, wait.
            if (AsyncTaskManager.HasRunningTasks)
                return;

            RefreshAsync();
        }

        void RefreshAsync()
        {
            // The first delegate runs the query, and the second receives its return value and
            // applies it.
            AsyncTaskManager.RunAsyncTask(
                delegate()
                    {
                        // Any failure is caught and turned into a result, so the apply step always
                        // gets a value and the exception is logged instead of escaping.
                        try
                        {
                            int total, newCases, needAssistance;

                            _repositorySession.GetCaseCountByStatus(out total, out newCases, out needAssistance);

                            // Both branches return the same anonymous shape (Error, Total,
                            // NewCases, NeedAssistance), so the delegate has a single return type;
                            // an empty Error marks success.
                            return new
                                       {
                                           Error = String.Empty,
                                           Total = total,
                                           NewCases = newCases,
                                           NeedAssistance = needAssistance
                                       };
                        }
                        catch (Exception exception)
                        {
                            ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogError(exception, LogCategory.UserInterface);
                            // These zero counts are only placeholders: the apply step ignores them
                            // because Error is non-empty.
                            return new
                                       {
                                           Error = AppEventLogger.GetShortExceptionMessage(exception),
                                           Total = 0,
                                           NewCases = 0,
                                           NeedAssistance = 0
                                       };
                        }
                    },
                result =>
                    {
                        // Error is always assigned, so a success clears an earlier message. On
                        // failure the counts keep their last good values instead of dropping to
                        // zero.
                        Error = result.Error;
                        if (String.IsNullOrEmpty(result.Error))
                        {
                            TotalDatabaseCaseCount = result.Total;
                            NewCaseCount = result.NewCases;
                            NeedsAssistanceCaseCount = result.NeedAssistance;
                        }
                    });
        }

        public string LoggedOnUserName
        {
            get
            {
                return _repositorySession.UserFullName;
            }
        }

        public string DatabaseName
        {
            get
            {
                return _repositorySession.DatabaseName;
            }
        }

        /// <summary>
        /// Read from the session on every get, not cached.
        /// </summary>
        public bool DatabaseIsReadOnly
        {
            get
            {
                return !_repositorySession.IsRepositoryWritable();
            }
        }

        public bool AutoRefresh
        {
            get
            {
                return _refreshTimer.IsEnabled;
            }
            set
            {
                // Returning early on an unchanged value avoids an extra immediate refresh and a
                // redundant change notification.
                if (_refreshTimer.IsEnabled == value)
                    return;

                _refreshTimer.IsEnabled = value;

                // Immediately refresh if we've just enabled auto-refresh.
                if (_refreshTimer.IsEnabled)
                    RefreshTimerTick(this, EventArgs.Empty);

                NotifyPropertyChanged("AutoRefresh");
            }
        }

        /// <summary>
        /// Changing this on a running timer only changes the spacing of later ticks; it does not
        /// trigger a refresh.
        /// </summary>
        public TimeSpan RefreshInterval
        {
            get
            {
                return _refreshTimer.Interval;
            }
            set
            {
                if (_refreshTimer.Interval == value)
                    return;

                _refreshTimer.Interval = value;
                NotifyPropertyChanged("RefreshInterval");
            }
        }

        /// <summary>
        /// Like TotalCaseListCaseCount and SelectedCaseCount, this is set only from outside;
        /// nothing in this class writes it.
        /// </summary>
        public int ExcludedCaseCount
        {
            get
            {
                return _excludedCaseCount;
            }
            set
            {
                ChangeValueProperty("ExcludedCaseCount", ref _excludedCaseCount, value);
            }
        }

        /// <summary>
        /// The setter is private because only the refresh result writes this, using the
        /// repository's total.
        /// </summary>
        public int TotalDatabaseCaseCount
        {
            get
            {
                return _totalDatabaseCaseCount;
            }
            private set
            {
                ChangeValueProperty("TotalDatabaseCaseCount", ref _totalDatabaseCaseCount, value);
            }
        }

        public int TotalCaseListCaseCount
        {
            get
            {
                return _totalCaseListCaseCount;
            }
            set
            {
                ChangeValueProperty("TotalCaseListCaseCount", ref _totalCaseListCaseCount, value);
            }
        }

        public int SelectedCaseCount
        {
            get
            {
                return _selectedCaseCount;
            }
            set
            {
                ChangeValueProperty("SelectedCaseCount", ref _selectedCaseCount, value);
            }
        }

        public int NewCaseCount
        {
            get
            {
                return _newCaseCount;
            }
            private set
            {
                ChangeValueProperty("NewCaseCount", ref _newCaseCount, value);
            }
        }

        /// <summary>
        /// True for any positive count: NewCaseCount 3 gives true and 0 gives false. The attribute
        /// names the property this value is derived from.
        /// </summary>
        [DependsOnProperty("NewCaseCount")]
        public bool NewCasesAvailable
        {
            get
            {
                return _newCaseCount > 0;
            }
        }

        public int NeedsAssistanceCaseCount
        {
            get
            {
                return _needsAssistanceCaseCount;
            }
            private set
            {
                ChangeValueProperty("NeedsAssistanceCaseCount", ref _needsAssistanceCaseCount, value);
            }
        }

        /// <summary>
        /// Same rule as NewCasesAvailable, applied to the needs-assistance count.
        /// </summary>
        [DependsOnProperty("NeedsAssistanceCaseCount")]
        public bool NeedsAssistanceCasesAvailable
        {
            get
            {
                return _needsAssistanceCaseCount > 0;
            }
        }
    }
}
