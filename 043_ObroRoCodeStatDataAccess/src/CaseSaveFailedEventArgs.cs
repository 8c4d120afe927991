namespace ObroRo.CodeStatDataAccess
{
    /// <summary>
    /// Provides case save failed event arguments.
    /// </summary>
    public class CaseSaveFailedEventArgs : CaseEventArgs
    {
        #region Constructors

        /// <summary>
        /// Initializes a new <see cref="CaseSaveFailedEventArgs"/> instance.
        /// </summary>
        public CaseSaveFailedEventArgs(int casePersistentId)
            : base(casePersistentId)
        {
        }

        #endregion
    }
}
