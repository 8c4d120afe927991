namespace ObroRo.CodeStatDataAccess.Exceptions
{
    /// <summary>
    /// The exception that is thrown when a database connection error occurs.
    /// </summary>
    [System.Serializable]
    public class DatabaseConnectionException : ObroRo.CodeStatDataModel.Utils.Exceptions.DataModelException
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseConnectionException"/> class.
        /// </summary>
        public DatabaseConnectionException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseConnectionException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public DatabaseConnectionException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseConnectionException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The inner exception.</param>
        public DatabaseConnectionException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        #endregion
    }
}
