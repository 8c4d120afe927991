/*
 * Reads a user's id, names and logon name from a data record and formats them into a display name
 * through localizable patterns.
 */
namespace ObroRo.CodeStatDataAccess
{
    using System;
    using System.Data;
    using ObroRo.CodeStatDataAccess.Abstract;
    using ObroRo.CodeStatDataAccess.Resources;
    using ObroRo.CodeStatDataModel.Utils;

    internal class DatabaseUser : IDatabaseUser
    {
        public DatabaseUser(IDataRecord dataRecord)
        {
            if (dataRecord == null)
            {
                throw new ArgumentNullException("dataRecord");
            }

            // Because these are direct casts, a database null or a wrongly typed value in any
            // column but MiddleName throws InvalidCastException.
            this.UserId = (int)dataRecord["UserID"];
            this.FirstName = (string)dataRecord["FirstName"];
            this.LastName = (string)dataRecord["LastName"];
            // A database null middle name becomes an empty string, which sends GetFullName to the
            // shorter pattern.
            this.MiddleName = DataFieldHelper.GetNullableDataField(dataRecord["MiddleName"], string.Empty);
            this.LogonName = (string)dataRecord["LogonName"];
        }

        #region IDatabaseUser Members

        public int UserId { get; private set; }

        public String FirstName { get; private set; }

        public String LastName { get; private set; }

        public String MiddleName { get; private set; }

        public string LogonName { get; private set; }

        public string GetFullName()
        {
            if (string.IsNullOrEmpty(this.MiddleName))
            {
                // The values are passed by position: the logon, first and last names are
                // placeholders 0 to 2, and the middle name is placeholder 3 in the full pattern.
                return string.Format(LocalizableStrings.LoggedUserNoMiddleNamePattern, this.LogonName, this.FirstName, this.LastName);
            }

            return string.Format(LocalizableStrings.LoggedUserFullNamePattern, this.LogonName, this.FirstName, this.LastName, this.MiddleName);
        }

        #endregion
    }
}
