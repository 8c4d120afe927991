namespace ObroRo.CodeStatDataAccess.Helpers.Transaction
{
    /// <summary>
    /// This command would be called when a transaction fails on server.
    /// The purpose of the command is to restore previous values (state) in a case on a Client's side.
    /// </summary>
    internal interface IRollbackCommand
    {
        /// <summary>
        /// The implementing class would set previous values in a case.
        /// </summary>
        void Rollback();
    }
}
