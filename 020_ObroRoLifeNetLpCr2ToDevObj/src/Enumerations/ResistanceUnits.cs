namespace ObroRo.LifeNetLpCr2ToDevObj.Enumerations
{
    /// <summary>
    /// Enum of the allowed Resistance Units
    /// @W:NumberPrefixC23402
    /// </summary>
    internal enum ResistanceUnits
    {
        /// <summary>
        /// Unspecified is 0, so an unset field reads as Unspecified.
        /// </summary>
        Unspecified,
        MOhms
    }
}
