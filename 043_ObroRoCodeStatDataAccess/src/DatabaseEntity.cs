/*
 * Builds a database entry from the columns of one data record: its name, its default flag and the
 * user's access level.
 */
namespace ObroRo.CodeStatDataAccess
{
    using System;
    using System.Data;
    using ObroRo.CodeStatDataAccess.Abstract;

    public sealed class DatabaseEntity : IDatabaseEntity
    {
        public DatabaseEntity(IDataRecord dataRecord)
        {
            if (dataRecord == null)
            {
                throw new ArgumentNullException("dataRecord");
            }

            this.DatabaseId = (int)dataRecord["DatabaseID"];
            this.DatabaseName = (string)dataRecord["DatabaseName"];
            this.IsDefault = (bool)dataRecord["IsDefault"];
            // The role id column is unboxed directly as the enum, so it must hold an int; a value
            // outside the named members is kept as it is.
            this.AccessLevel = (DatabaseAccessLevel)dataRecord["UserRoleID"];
        }

        #region IDatabaseEntity Members

        public int DatabaseId { get; set; }

        public String DatabaseName { get; private set; }

        public bool IsDefault { get; private set; }

        public DatabaseAccessLevel AccessLevel { get; private set; }

        public bool IsReadOnly
        {
            get
            {
                // Only Administrator and ReadWrite allow writing; every other level, unnamed
                // values included, counts as read-only.
                return this.AccessLevel != DatabaseAccessLevel.Administrator &&
                       this.AccessLevel != DatabaseAccessLevel.ReadWrite;
            }
        }

        #endregion
    }
}
