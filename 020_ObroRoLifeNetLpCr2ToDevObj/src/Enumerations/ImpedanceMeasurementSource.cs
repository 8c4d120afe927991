namespace ObroRo.LifeNetLpCr2ToDevObj.Enumerations
{
    /// <summary>
    /// This is an enumeration of the source of the impedance measurement
    /// </summary>
    internal enum ImpedanceMeasurementSource : byte
    {
        /// <summary>
        /// Cfi is explicitly 0 and Dynamic is 1.
        /// </summary>
        Cfi = 0,
        Dynamic
    }
}
