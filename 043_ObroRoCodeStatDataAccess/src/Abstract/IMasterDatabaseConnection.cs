namespace ObroRo.CodeStatDataAccess.Abstract
{
    /// <summary>
    /// Master database connection info.
    /// </summary>
    public interface IMasterDatabaseConnection
    {
        /// <summary>
        /// Gets the logged user, providing an access to the user information and list of databases.
        /// </summary>
        ILoggedUser LoggedUser { get; }

        /// <summary>
        /// Gets the connection string to the master database.
        /// </summary>
        string MasterConnectionString { get; }
    }
}
