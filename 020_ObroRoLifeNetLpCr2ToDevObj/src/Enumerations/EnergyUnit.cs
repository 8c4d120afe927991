namespace ObroRo.LifeNetLpCr2ToDevObj.Enumerations
{
    /// <summary>
    /// Enum of the allowed Energy Units
    /// @W:NumberPrefixC23402
    /// </summary>
    internal enum EnergyUnit
    {
        /// <summary>
        /// Unspecified is 0, so an unset field reads as Unspecified.
        /// </summary>
        Unspecified,
        Joule
    }
}
