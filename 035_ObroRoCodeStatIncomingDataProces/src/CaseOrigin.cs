namespace ObroRo.CodeStat.IncomingDataProcessor
{
    /// <summary>
    /// Information about the origin of the case.
    /// </summary>
    public enum CaseOrigin
    {
        /// <summary>
        /// The case has no known origin.
        /// </summary>
        None = 0,

        /// <summary>
        /// The case is external ie made outside SCC, kind of copy of another case.
        /// </summary>
        External = 1,

        /// <summary>
        /// CNSTAT has recognised the database version as the outdated one
        /// and hence we should not rebase paths, but keep all original
        /// case from the old DB.
        /// </summary>
        OutdatedDatabase = 2,

        /// <summary>
        /// The case was read from a case file.
        /// </summary>
        DeviceFile = 3,
    }
}
