namespace ObroRo.ReportsDataModel.Enumerations
{
    /// <summary>
    /// Response time timepoint.
    /// </summary>
    public enum ResponseTimePoint
    {
        /// <summary>
        /// The unspecified.
        /// </summary>
        Unspecified = 0,

        /// <summary>
        /// The Call Receipt.
        /// </summary>
        CallReceipt,

        /// <summary>
        /// The Vehicle Stop.
        /// </summary>
        VehicleStop,

        /// <summary>
        /// The Arrive Patient.
        /// </summary>
        ArrivePatient,

        /// <summary>
        /// The Device Power On.
        /// </summary>
        DevicePowerOn,

        /// <summary>
        /// The First Shock.
        /// </summary>
        FirstShock
    }
}
