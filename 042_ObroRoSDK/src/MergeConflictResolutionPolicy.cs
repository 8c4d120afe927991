using System.Runtime.InteropServices;

namespace ObroRo.SDK
{
    /// <summary>
    /// Specifies the merge conflict resolving policy.
    /// </summary>
    // This enum is exposed to unmanaged code via ICaseMerge interface.
    [ComVisible(true)]
    [Guid("A9F05739-B0B2-4FA0-BE57-ECC22B7DBD75")]
    public enum MergeConflictResolutionPolicy
    {
        /// <summary>
        /// Do not merge if conflicts.
        /// </summary>
        DoNotMergeIfConflicts,

        /// <summary>
        /// The first case wins in case of conflict.
        /// </summary>
        FirstCaseWins,

        /// <summary>
        /// The second case wins in case of conflict.
        /// </summary>
        SecondCaseWins,

        /// <summary>
        /// Start wizard for resolving conflicts.
        /// </summary>
        StartWizard,
    }
}
