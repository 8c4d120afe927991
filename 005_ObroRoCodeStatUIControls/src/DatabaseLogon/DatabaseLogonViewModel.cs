using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataAccess.Exceptions;


namespace ObroRo.CodeStat.UI.Controls.DatabaseLogon
{
    /// <summary>
	/// Provides the presentation logic for the UI that the user uses to 
	/// logon the system and select a database. This class is part of the 
	/// presentation layer.
    /// </summary>
	public class DatabaseLogonViewModel : AsyncViewModel, IBlockingPopup
	{
        #region Constructors

        /// <summary>
		/// Initializes a new instance of the <see cref="DatabaseLogonViewModel" /> class.
        /// </summary>
		/// <param name="repository">A reference to an object that implements the 
		/// IDatabaseRepository interface. The instance referenced by <paramref name="repository"/> is 
		/// refered to as the database repository. The database repository is responsible for authenti-
		/// cating users and defines the databases they can access.
		/// <para>The <paramref name="repository"/> cannot be <b>null</b>.</para></param>
        /// <exception cref="ArgumentNullException"><paramref name="repository"/> is <b>null</b>.</exception>
		public DatabaseLogonViewModel(IDatabaseRepository repository)
            : base((AsyncTaskManager)null)
		{
			if (repository == null)
			{
				throw new ArgumentNullException("repository");
			}

			_repository = repository;

			_databasesToLogon = new ObservableCollection<DatabaseViewModel>();
			_databasesToLogonReadOnly = new ReadOnlyObservableCollection<DatabaseViewModel>(_databasesToLogon);

			// Fills the list at once if the repository already has a logged user; otherwise it
			// stays empty.
			RefreshDatabases();

			DisplayName = Resources.LocalizableDBLogonStrings.DatabaseLogonWindowTitle;
		}

		#endregion


		#region Methods

        /// <summary>
		/// Updates the list of databases to be displayed in the UI. Called when the user is logged on to 
		/// default to the database associated with the user account if one has been defined and 1 default
		/// database is available.
        /// </summary>
		private void RefreshDatabases()
		{
			// Clear the selection before the list so it never points at a removed item, since the
			// setter only accepts members of the list.
			SelectedDatabase = null;
			_databasesToLogon.Clear();
			
			ILoggedUser loggedUser = _repository.LoggedUser;
			if (loggedUser == null) { return; }

			// Sorting by name fixes the list order, and so which default is picked when several
			// are marked.
			var dbs =
				from db in loggedUser.Databases.Cast<IDatabaseEntity>()
				orderby db.DatabaseName
				select new DatabaseViewModel(db);
			
			foreach (DatabaseViewModel db in dbs) { _databasesToLogon.Add(db); }

			IDatabaseEntity userDb = loggedUser.CurrentDatabase;
			// First throws InvalidOperationException when the user's current database, compared by
			// reference, is not in the list. Without a current database, the first default in name
			// order is chosen, or none.
			SelectedDatabase =
				(userDb != null) ?
					_databasesToLogon.First(db => (object)db.Database == (object)userDb) :
					_databasesToLogon.FirstOrDefault(db => db.Database.IsDefault);
		}


		/// <summary>
		/// Called when the user requests to cancel the selection of a database.
		/// </summary>
		private void RequestCancel()
		{
			// Logging off will also dispose the nested 
			// operation (which wraps the database repository).

			if (_repository.LoggedUser != null)
			{
				_repository.LogOff();
			}

			InvokeCanceled();
			// Once finished, every command's can-execute check returns false.
			_isFinished = true;
		}

		
		private void LogOn()
		{
			if (LoggedIn)
			{
				throw new InvalidOperationException();
			}

			// Only authentication and authorization failures come back as the result; any other
			// exception is not caught here.
			AsyncTaskManager.RunAsyncTask<Exception>(
				() =>
				{
					try
					{
						_repository.LogOn(UserName, Password);
						return null;
					}
					catch (AuthenticationErrorException authEx) { return authEx; }
					catch (AuthorizationErrorException authEx) { return authEx; }
				},

				exception =>
				{
					// The password is cleared after every attempt, whether it succeeded or failed.
					Password = string.Empty;

					if (exception == null)
					{
						// LoggedIn is read from the repository, so its change must be raised by
						// hand.
						NotifyPropertyChanged("LoggedIn");

						// Clear the UI controls.
						UserName = string.Empty;
						RefreshDatabases();

						// If there is only one database, automatically open it.  This improves the user experience.
						if (_databasesToLogon.Count == 1)
						{
							SelectedDatabase = _databasesToLogon[0];
							RequestOpenDatabase();
						}
					}
					else if (exception is AuthorizationErrorException)
					{
						// The user authenticated but has no database. This flag blocks logon until
						// the user name or password changes.
						UserHasNoDatabases = true;
					}
					else
					{
						AuthenticationFailed = true;
                    }
                });
		}
        /// <summary>
        /// Logs the current user off the database repository.
        /// </summary>
        private void LogOut()
        {
            if (!LoggedIn)
            {
                throw new InvalidOperationException();
            }

            AsyncTaskManager.RunAsyncTask(
                () =>
                {
                    _repository.LogOff();
                },
                () =>
                {
                    NotifyPropertyChanged("LoggedIn");
                    // After logoff there is no logged user, so this leaves the list empty and
                    // nothing selected.
                    RefreshDatabases();
                });
        }

        /// <summary>
        /// Returns the database selection to the calling object.
        /// </summary>
		private void RequestOpenDatabase()
		{
			if (!LoggedIn)
			{
				throw new InvalidOperationException();
			}

			// Set the database here, so that the nested 
			// operation's current database is updated.
			_repository.LoggedUser.CurrentDatabase = _selectedDatabase.Database;

			InvokeDatabaseOpened();
			_isFinished = true;
		}

        #endregion Methods

        #region Events

        public event EventHandler Canceled;
        private void InvokeCanceled()
        {
            // Copy the handler first so an unsubscribe between the check and the call cannot lead
            // to a call on null.
            EventHandler handler = Canceled;
            if (handler != null) { handler(this, EventArgs.Empty); }
        }

        public event EventHandler DatabaseSelected;
        private void InvokeDatabaseOpened()
        {
            EventHandler handler = DatabaseSelected;
            if (handler != null) { handler(this, EventArgs.Empty); }
        }

        #endregion Events

		#region Commands

        public ICommand CancelCommand {
            get { return _cancelCommand ?? (_cancelCommand = new DelegateCommand(() => HandleExceptions(RequestCancel), CanCancel)); }
        }
        private bool CanCancel()
        {
            return !AsyncTaskManager.HasRunningTasks && !_isFinished;
        }

        public ICommand LogonCommand {
            get { return _logonCommand ?? (_logonCommand = new DelegateCommand(() => HandleExceptions(LogOn), CanLogOn)); }
        }
        private bool CanLogOn()
        {
            // An empty user name blocks logon but an empty password does not. Either failure flag
            // blocks a retry until the input is edited.
            return (!AsyncTaskManager.HasRunningTasks && !LoggedIn) && !AuthenticationFailed && !UserHasNoDatabases && !String.IsNullOrEmpty(_userName) && !_isFinished;
        }

        public ICommand LogoutCommand {
            get { return _logoutCommand ?? (_logoutCommand = new DelegateCommand(() => HandleExceptions(LogOut), CanLogOut)); }
        }
        private bool CanLogOut()
        {
            return !AsyncTaskManager.HasRunningTasks && LoggedIn && !_isFinished;
        }

        public ICommand OpenDatabaseCommand {
            get { return _openDatabaseCommand ?? (_openDatabaseCommand = new DelegateCommand(() => HandleExceptions(RequestOpenDatabase), CanOpenDatabase)); }
        }
        private bool CanOpenDatabase()
        {
            return !AsyncTaskManager.HasRunningTasks && LoggedIn && (_selectedDatabase != null) && !_isFinished;
        }

        #endregion Commands

		#region Properties

        public string UserName {
            get { return _userName; }
            set {
                if (ChangeRefProperty("UserName", ref _userName, value))
                {
                    // Editing the input clears both failure flags so logon can be retried.
                    AuthenticationFailed = false;
                    UserHasNoDatabases = false;
                }
            }
        }
        private string _userName = String.Empty;

        public string Password {
            get { return _password; }
            set {
                if (ChangeRefProperty("Password", ref _password, value))
                {
                    AuthenticationFailed = false;
                    UserHasNoDatabases = false;
                }
            }
        }
        private string _password = String.Empty;

        public bool AuthenticationFailed {
            get { return _authenticationFailed; }
            private set { ChangeValueProperty("AuthenticationFailed", ref _authenticationFailed, value); }
        }
        private bool _authenticationFailed;

        public bool UserHasNoDatabases {
            get { return _userHasNoDatabases; }
            private set { ChangeValueProperty("UserHasNoDatabases", ref _userHasNoDatabases, value); }
        }
        private bool _userHasNoDatabases;
        
        public bool LoggedIn {
            get { return _repository.LoggedUser != null; }
        }

        public ReadOnlyObservableCollection<DatabaseViewModel> DatabasesToLogon {
			get { return _databasesToLogonReadOnly; }
		}
		private readonly ObservableCollection<DatabaseViewModel> _databasesToLogon;
		private readonly ReadOnlyObservableCollection<DatabaseViewModel> _databasesToLogonReadOnly;

        public DatabaseViewModel SelectedDatabase {
            get { return _selectedDatabase; }
            set
            {
                // Only null or a database already in the list may be selected; anything else
                // throws.
                if (value != null && (!_databasesToLogon.Contains(value)))
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                ChangeRefProperty<DatabaseViewModel>("SelectedDatabase", ref _selectedDatabase, value);
            }
        }
        
        #endregion Properties

        #region Fields

		private bool _isFinished;
		private DatabaseViewModel _selectedDatabase;
		private DelegateCommand _cancelCommand, _logonCommand, _logoutCommand;
        private DelegateCommand _openDatabaseCommand;
		private readonly IDatabaseRepository _repository;

		#endregion Fields

        // Implements Explicit IBlockingPopup
        void IBlockingPopup.PopupActivated() { }

        public bool TryClose()
        {
            // Closing is refused while a task runs or after the dialog has finished. Otherwise it
            // cancels, logging off any logged user.
            if (CanCancel())
            {
                RequestCancel();
                return true;
            }

            return false;
        }
    }
}
