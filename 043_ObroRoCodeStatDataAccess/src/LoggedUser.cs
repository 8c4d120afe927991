/*
 * Extends a database user with a session id, the list of databases the user may use, and a current
 * selection that raises an event when it changes. LogOn builds it from the first result set and
 * then calls LoadDatabases with the second.
 */
namespace ObroRo.CodeStatDataAccess
{
    using System;
    using System.Data;
    using System.Linq;
    using ObroRo.CodeStatDataAccess.Abstract;
    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.CodeStatDataModel.Entities;
    using ObroRo.CSS.ToolBox.Events;
    using System.Collections.Generic;

    internal sealed class LoggedUser : DatabaseUser, ILoggedUser
    {
        private readonly DatabaseList _databases = new DatabaseList();
        private IDatabaseEntity _currentDatabase;

        public LoggedUser(IDataRecord dataRecord)
            : base(dataRecord)
        {
            if (dataRecord == null)
            {
                throw new ArgumentNullException("dataRecord");
            }

            // The session column is read through its string form, so its value must print as text
            // that PermanentId.FromString accepts.
            SessionId = PermanentId.FromString(dataRecord["SessionID"].ToString());
        }

        /// <summary>
        /// Replaces the list and picks the default entry, or else the first one. For example, with
        /// A and B where only B is the default, B is chosen; with neither marked as default, A is
        /// chosen; an empty list leaves no current database. No change event is raised here.
        /// </summary>
        internal void LoadDatabases(IEnumerable<IDatabaseEntity> databases)
        {
            _databases.Clear();
            _databases.AddRange(databases);

            var newDatabase = _databases.FirstOrDefault(x => x.IsDefault);
            if (newDatabase == null && _databases.Count > 0)
            {
                newDatabase = _databases[0];
            }

            _currentDatabase = newDatabase;
        }

        #region ILoggedUser Members

        public event EventHandler<PropertyChangedEventArgs<IDatabaseEntity>> CurrentDatabaseChanged;

        private void InvokeCurrentDatabaseChanged(IDatabaseEntity oldValue, IDatabaseEntity newValue)
        {
            var handler = this.CurrentDatabaseChanged;

            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs<IDatabaseEntity>(oldValue, newValue));
            }
        }

        public IPermanentId SessionId
        {
            get;
            private set;
        }

        public IDatabaseEntity CurrentDatabase
        {
            get
            {
                return _currentDatabase;
            }
            set
            {
                // Setting the same instance, or setting null while nothing is selected, returns
                // quietly before the null check.
                if (object.ReferenceEquals(value, _currentDatabase))
                {
                    return;
                }

                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // The match is by name, and the list's own entry is stored rather than the
                // instance passed in.
                var newDatabase = _databases.FirstOrDefault(x => x.DatabaseName == value.DatabaseName);
                if (newDatabase == null)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                var oldValue = _currentDatabase;

                _currentDatabase = newDatabase;

                InvokeCurrentDatabaseChanged(oldValue, _currentDatabase);
            }
        }

        public IDatabaseList Databases
        {
            get
            {
                return _databases;
            }
        }

        #endregion
    }
}
