namespace ObroRo.CodeStatDataAccess
{
    /// <summary>
    /// Carries only the persistent id of the case whose lock was released.
    /// </summary>
    public class CaseUnlockedEventArgs : CaseEventArgs
    {
        #region Constructors

        /// <summary>
        /// Initializes a new <see cref="CaseUnlockedEventArgs"/> instance.
        /// </summary>
        public CaseUnlockedEventArgs(int casePersistentId)
            : base(casePersistentId)
        {
        }

        #endregion
    }
}
