namespace ObroRo.CodeStat.UI.CaseMerge.Model
{
    /// <summary>
    /// Describes what the "merge all conflicts" option encompasses.
    /// </summary>
    public enum ResolveAllScope
    {
        /// <summary>
        /// Do not know what resolve all may include.
        /// </summary>
        Unspecified,

        /// <summary>
        /// Only conflicts that have not been resolved will be affected by "merge all conflicts" operation.
        /// </summary>
        UnresolvedOnly,

        /// <summary>
        /// All conflicts will be affected by "merge all conflicts" operation, and all of the old resolutions will be overwritten.
        /// </summary>
        All
    }
}
