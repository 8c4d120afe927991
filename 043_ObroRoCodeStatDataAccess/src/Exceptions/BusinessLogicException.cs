namespace ObroRo.CodeStatDataAccess.Exceptions
{
    /// <summary>
    /// The exception that is thrown when a CodeStat Data Access Layer Business Logic error occurs.
    /// </summary>
    [System.Serializable]
    public class BusinessLogicException : ObroRo.CodeStatDataModel.Utils.Exceptions.DataModelException
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="BusinessLogicException"/> class.
        /// </summary>
        public BusinessLogicException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BusinessLogicException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public BusinessLogicException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BusinessLogicException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The inner exception.</param>
        public BusinessLogicException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        #endregion
    }
}
