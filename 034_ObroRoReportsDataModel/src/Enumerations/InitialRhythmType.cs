namespace ObroRo.ReportsDataModel.Enumerations
{
    /// <summary>
    /// Initial rhythm type.
    /// </summary>
    public enum InitialRhythmType
    {
        /// <summary>
        /// The unspecified.
        /// </summary>
        Unspecified = 0,

        /// <summary>
        /// The VF.
        /// </summary>
        VF = 1,

        /// <summary>
        /// The VT.
        /// </summary>
        VT = 2,

        /// <summary>
        /// The VFVT.
        /// </summary>
        VFVT = 3
    }
}
