/*
 * Wraps a required database entity as a view model, reading its name and its read-only and default
 * flags from the entity on every access rather than caching them.
 */
using System;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CodeStatDataAccess.Abstract;

namespace ObroRo.CodeStat.UI.Controls.DatabaseLogon
{
    public class DatabaseViewModel : ViewModelBase
    {
        private readonly IDatabaseEntity _database;
        
        public DatabaseViewModel(IDatabaseEntity database)
        {
            if (database == null) throw new ArgumentNullException("database");
            _database = database;
        }

        public string DatabaseName { get { return _database.DatabaseName;  }}
        public bool IsReadOnly { get { return _database.IsReadOnly; } }
        public bool IsDefault { get { return _database.IsDefault; } }
        public IDatabaseEntity Database { get { return _database; } }

        public override string ToString()
        {
            // Returns the bare name, so any text rendering of this view model shows just the
            // database name.
            return _database.DatabaseName;
        }
    }
}
