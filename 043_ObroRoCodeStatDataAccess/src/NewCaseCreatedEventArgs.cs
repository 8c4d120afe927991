namespace ObroRo.CodeStatDataAccess
{
    /// <summary>
    /// The Arguments of <see cref="Abstract.IDatabaseRepositorySessionEvents.NewCaseCreated"/> Event.
    /// </summary>
    public class NewCaseCreatedEventArgs : CaseEventArgs
    {
        /// <summary>
        /// Initialize a new instance of NewCaseCreatedEventArgs.
        /// </summary>
        /// <param name="persistentCaseId">The Id of the case.</param>
        public NewCaseCreatedEventArgs(int persistentCaseId) : base(persistentCaseId)
        {
        }
    }
}
