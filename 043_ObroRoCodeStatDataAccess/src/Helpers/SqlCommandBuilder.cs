namespace ObroRo.CodeStatDataAccess.Helpers
{
    using System.Data.SqlClient;

    /// <summary>
    /// This class provides helper methods for SQL commands.
    /// </summary>
    internal static class SqlCommandBuilder
    {
        #region SqlTransaction Methods

        /// <summary>
        /// Creates a stored procedure <see cref="SqlCommand"/> for the current <see cref="SqlTransaction"/> with the provided command text and parameters.
        /// </summary>
        /// <param name="transaction">
        /// A transaction that creates the SQL command.
        /// </param>
        /// <param name="commandText">
        /// The name of the stored procedure that is executed.
        /// </param>
        /// <param name="parameters">
        /// The parameters of the stored procedure.
        /// </param>
        /// <returns>
        /// The initialized <see cref="SqlCommand"/> that is associated with the <see cref="SqlConnection"/>.
        /// </returns>
        public static SqlCommand CreateStoredProcedureCommand(this SqlTransaction transaction, string commandText, params SqlParameter[] parameters)
        {
            // SqlTransaction.Connection becomes null once the transaction is committed or rolled
            // back. CreateCommand then throws ArgumentNullException for the connection.
            if (transaction == null)
            {
                throw new System.ArgumentNullException("transaction");
            }

            // SQL Connection is disposed elsewhere
            SqlCommand result = null;
            // The command is disposed in finally only if something throws before ownership passes
            // to the caller.
            try
            {
                result = transaction.Connection.CreateStoredProcedureCommand(commandText, parameters);
                result.Transaction = transaction;

                // Clearing result before returning hands the command to the caller, who must
                // dispose it.
                var temp = result;
                result = null;
                return temp;
            }
            finally
            {
                if (result != null)
                {
                    result.Dispose();
                }
            }
        }

        #endregion

        #region SqlConnection Methods

        /// <summary>
        /// Creates a stored procedure <see cref="SqlCommand"/> for the current <see cref="SqlConnection"/> with the provided command text and parameters.
        /// </summary>
        /// <param name="connection">
        /// A connection that creates the SQL command.
        /// </param>
        /// <param name="commandText">
        /// The name of the stored procedure that is executed.
        /// </param>
        /// <param name="parameters">
        /// The parameters of the stored procedure.
        /// </param>
        /// <returns>
        /// The initialized <see cref="SqlCommand"/> that is associated with the <see cref="SqlConnection"/>.
        /// </returns>
        public static SqlCommand CreateStoredProcedureCommand(this SqlConnection connection, string commandText, params SqlParameter[] parameters)
        {
            // No timeout is passed, so the SqlCommand default of 30 seconds applies.
            return CreateCommand(connection, commandText, System.Data.CommandType.StoredProcedure, null, parameters);
        }

        /// <summary>
        /// Creates a stored procedure <see cref="SqlCommand"/> for the current <see cref="SqlConnection"/> with the provided command text and parameters.
        /// </summary>
        /// <param name="connection">
        /// A connection that creates the SQL command.
        /// </param>
        /// <param name="commandText">
        /// The name of the stored procedure that is executed.
        /// </param>
        /// <param name="commandTimeout">
        /// Time in seconds to wait for the command to execute.
        /// </param>
        /// <param name="parameters">
        /// The parameters of the stored procedure.
        /// </param>
        /// <returns>
        /// The initialized <see cref="SqlCommand"/> that is associated with the <see cref="SqlConnection"/>.
        /// </returns>
        public static SqlCommand CreateStoredProcedureCommand(this SqlConnection connection, string commandText, int commandTimeout, params SqlParameter[] parameters)
        {
            // The timeout is in seconds and 0 waits without limit. The SqlCommand setter throws
            // ArgumentException for a negative value.
            return CreateCommand(connection, commandText, System.Data.CommandType.StoredProcedure, commandTimeout, parameters);
        }

        /// <summary>
        /// Creates a <see cref="SqlCommand"/>.
        /// </summary>
        /// <param name="connection">
        /// A connection that creates the SQL command.
        /// </param>
        /// <param name="commandText">
        /// The name of the stored procedure that is executed.
        /// </param>
        /// <param name="commandType">
        /// The SQL command type.
        /// </param>
        /// <param name="commandTimeout">
        /// Time in seconds to wait for the command to execute, or <see langword="null"/> to keep the default.
        /// </param>
        /// <param name="parameters">
        /// The parameters of the stored procedure.
        /// </param>
        /// <returns>
        /// The initialized <see cref="SqlCommand"/> that is associated with the <see cref="SqlConnection"/>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="connection"/> is <see langword="null"/>.</para>
        /// <para>-- or --</para>
        /// <para><paramref name="commandText"/> is either <see langword="null"/> or empty string.</para>
        /// </exception>
        private static SqlCommand CreateCommand(this SqlConnection connection, string commandText, System.Data.CommandType commandType, int? commandTimeout, params SqlParameter[] parameters)
        {
            if (connection == null)
            {
                throw new System.ArgumentNullException("connection");
            }

            // An empty command text is reported as ArgumentNullException too, not
            // ArgumentException.
            if (string.IsNullOrEmpty(commandText))
            {
                throw new System.ArgumentNullException("commandText");
            }

            // SQL Connection is disposed elsewhere
            SqlCommand result = null;
            try
            {
                result = connection.CreateCommand();

                result.CommandText = commandText;
                result.CommandType = commandType;
                result.Connection = connection;
                // The timeout is overwritten only when given, so null keeps the default.
                if(commandTimeout.HasValue) { result.CommandTimeout = commandTimeout.Value; }

                // A params call with no arguments yields an empty array. Null arrives only when
                // passed explicitly. AddRange throws ArgumentException for a parameter already
                // held by another command, so parameters cannot be shared between commands.
                if (parameters != null)
                {
                    result.Parameters.AddRange(parameters);
                }

                var temp = result;
                result = null;
                return temp;
            }
            finally
            {
                if (result != null)
                {
                    result.Dispose();
                }
            }
        }

        #endregion
    }
}
