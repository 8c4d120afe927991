namespace ObroRo.LifeNetLpCr2ToDevObj.Enumerations
{
    /// <summary>
    /// Enum of the allowed Electrode Frequency Units
    /// @W:NumberPrefixC23402
    /// </summary>
    internal enum FrequencyUnits
    {
        /// <summary>
        /// Unspecified is 0, so an unset field reads as Unspecified.
        /// </summary>
        Unspecified,
        Hertz
    }
}
