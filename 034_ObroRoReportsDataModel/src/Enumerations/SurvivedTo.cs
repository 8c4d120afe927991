namespace ObroRo.ReportsDataModel.Enumerations
{
    /// <summary>
    /// Surivived to stage.
    /// </summary>
    public enum SurvivedTo
    {
        /// <summary>
        /// The unspecified.
        /// </summary>
        Unspecified = 0,

        /// <summary>
        /// The ROSC.
        /// </summary>
        ArriveDestination = 1,

        /// <summary>
        /// The hospital ADM.
        /// </summary>
        Admitted = 2,

        /// <summary>
        /// The hospital DCH.
        /// </summary>
        DischargedFromHospital = 3,

        /// <summary>
        /// The one year.
        /// </summary>
        OneYear = 4
    }
}
