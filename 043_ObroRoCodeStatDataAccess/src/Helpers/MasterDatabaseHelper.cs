/*
 * Runs commands against the master database: it reads the schema version, logs a user on and
 * builds that user with the databases they can reach, fetches another user for a session, and logs
 * off. Each method builds its command through the SqlCommandBuilder extensions and disposes the
 * command and reader before it returns. The connection stays with the caller and must already be
 * open. GetUser and LogOff pass the session id as raw bytes through SessionIdParameter, which
 * rejects a null session.
 */
namespace ObroRo.CodeStatDataAccess.Helpers
{
    using System;
    using System.Data.SqlClient;
    using System.Linq;
    using ObroRo.CodeStatDataAccess.Abstract;
    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.CodeStatDataModel.Utils.Exceptions;
    using ObroRo.CodeStatDataAccess.Resources;

    /// <summary>
    /// This class provides helper methods for Master database.
    /// </summary>
    internal static class MasterDatabaseHelper
    {
        #region Constants and Fields

        /// <summary>
        /// Holds the SQL statement that selects the database version information.
        /// </summary>
        /// <remarks>
        /// When the GetDatabaseInformation procedure does not exist, the statement falls back to a fixed version.
        /// </remarks>
        private const string GetDatabaseInformationCommand =
            "IF EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[GetDatabaseInformation]') AND type in (N'P', N'PC'))\r\n" +
            "    EXECUTE [dbo].[GetDatabaseInformation];\r\n" +
            "ELSE\r\n" +
            "    SELECT '10.0.0.0' as [DatabaseVersion]";

        #endregion

        #region Methods

        /// <summary>
        /// Selects the database information of the Master database.
        /// </summary>
        /// <param name="connection">
        /// The connection that is used to select the database version.
        /// </param>
        /// <returns>
        /// The database information.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="connection"/> is <see langword="null"/>.</para>
        /// </exception>
        /// <exception cref="ObroRo.CodeStatDataModel.Utils.Exceptions.DataModelException">
        /// 	<para>The database version is <see langword="null"/>.</para>
        /// <para>-- or --</para>
        /// <para>The database version is an empty string.</para>
        /// </exception>
        public static MasterDatabaseInformation GetDatabaseInformation(SqlConnection connection)
        {
            if (connection == null)
            {
                throw new System.ArgumentNullException("connection");
            }

            string databaseVersion = null;

            // The helper marks every command as a stored procedure, so the type is reset to Text
            // here because the constant is a T-SQL batch and not a procedure name.
            using (SqlCommand command = connection.CreateStoredProcedureCommand(GetDatabaseInformationCommand))
            {
                command.CommandType = System.Data.CommandType.Text;

                // Only the first row is read, so any extra rows are ignored.
                using (SqlDataReader reader = command.ExecuteReader(System.Data.CommandBehavior.SingleRow))
                {
                    if (reader.Read())
                    {
                        object databaseVersionObject = reader["DatabaseVersion"];
                        // A database null becomes a C# null, so it reaches the same error as a
                        // missing row.
                        databaseVersion = ((databaseVersionObject != null) && !System.Convert.IsDBNull(databaseVersionObject))
                                                         ? (string)databaseVersionObject : null;
                    }
                }

                if (string.IsNullOrEmpty(databaseVersion))
                {
                    throw new DataModelException(NonLocalizableStrings.DatabaseInformationNotFound);
                }
                
                return new MasterDatabaseInformation(System.Version.Parse(databaseVersion));
            }
        }

        /// <summary>
        /// Returns null when the procedure yields no user row. Otherwise the first result set gives
        /// the user and its session, and an optional second set lists the databases.
        /// </summary>
        public static ILoggedUser LogOn(SqlConnection connection, string userName, string password)
        {
            using (var command = connection.CreateStoredProcedureCommand("[dbo].[LogOn]"))
            {
                command.Parameters.Add(new SqlParameter("@LogonName", userName));
                command.Parameters.Add(new SqlParameter("@Password", password));

                using (var reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        var user = new LoggedUser(reader);

                        // get the databases
                        if (reader.NextResult())
                        {
                            var databases = new System.Collections.Generic.List<IDatabaseEntity>();

                            while (reader.Read())
                            {
                                databases.Add(new DatabaseEntity(reader));
                            }

                            // LoadDatabases also picks the current database, so it must run after
                            // the loop has collected every row.
                            user.LoadDatabases(databases);
                        }

                        return user;
                    }
                }
            }

            return null;
        }

        public static IDatabaseUser GetUser(SqlConnection connection, IPermanentId sessionId, int userId)
        {
            // The session parameter is built first, so a null session throws before any command is
            // created.
            using (var command = connection.CreateStoredProcedureCommand("[dbo].[GetUser]", SessionIdParameter(sessionId)))
            {
                command.Parameters.Add(new SqlParameter("@UserID", userId));

                using (var reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        return new DatabaseUser(reader);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Unlike GetUser, this adds the user id before the session id. Stored procedure parameters
        /// are bound by name, so the order does not matter to the procedure.
        /// </summary>
        public static void LogOff(SqlConnection connection, int userId, IPermanentId sessionId)
        {
            using (var command = connection.CreateStoredProcedureCommand("[dbo].[LogOff]"))
            {
                command.Parameters.Add(new SqlParameter("@UserID", userId));
                command.Parameters.Add(SessionIdParameter(sessionId));

                command.ExecuteNonQuery();
            }
        }

        private static SqlParameter SessionIdParameter(IPermanentId sessionId)
        {
            if (sessionId == null)
            {
                throw new ArgumentNullException("sessionId");
            }

            // The bytes are copied into a new array, so the parameter is sent as binary data.
            return new SqlParameter("@SessionID", sessionId.Bytes.ToArray());
        }

        #endregion
    }
}
