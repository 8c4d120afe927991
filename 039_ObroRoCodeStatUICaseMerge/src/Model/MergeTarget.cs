namespace ObroRo.CodeStat.UI.CaseMerge.Model
{
    /// <summary>
    /// States what is to be done with the original cases after someone finishes a case merge operation.
    /// </summary>
    public enum MergeTarget
    {
        /// <summary>
        /// Do not know what to do with the original cases. (Default value)
        /// </summary>
        Unspecified,

        /// <summary>
        /// A new merged case will be created and the two original cases will be left unchanged.
        /// </summary>
        CreateNewCase,

        /// <summary>
        /// The two original cases will be deleted, and the two original cases are to be replaced by the merged one.
        /// </summary>
        ReplaceOriginalCases
    }
}
