namespace ObroRo.CodeStatDataAccess.Helpers
{
    /// <summary>
    /// This class provides the information about a Master database.
    /// </summary>
    internal sealed class MasterDatabaseInformation
    {
        #region Properties

        /// <summary>
        /// Gets the database version.
        /// </summary>
        public System.Version DatabaseVersion { get; private set; }

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="MasterDatabaseInformation"/> class.
        /// </summary>
        /// <param name="databaseVersion">
        /// The database version.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="databaseVersion"/> is <see langword="null"/>.</para>
        /// </exception>
        public MasterDatabaseInformation(System.Version databaseVersion)
        {
            // A null version is refused here, so DatabaseVersion is never null on any instance and
            // callers can compare it without a null check.
            if (databaseVersion == null)
            {
                throw new System.ArgumentNullException("databaseVersion");
            }

            // Only the constructor sets the version, so an instance always reports the value it
            // was built with.
            this.DatabaseVersion = databaseVersion;
        }

        #endregion
    }
}
