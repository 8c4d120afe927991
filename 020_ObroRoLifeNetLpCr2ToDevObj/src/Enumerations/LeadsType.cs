namespace ObroRo.LifeNetLpCr2ToDevObj.Enumerations
{
    /// <summary>
    /// Enum of the allowed leads types
    /// @W:NumberPrefixC23402
    /// </summary>
    internal enum LeadsType : short
    {
        /// <summary>
        /// Values are explicit and there is no zero member; each name's numeric suffix equals its
        /// value.
        /// </summary>
        RosettaFilteredEcgPaddles220 = 220,
        PatientImpedanceResistive246 = 246,
        PaddlesQuikCombo254 = 254,
    }
}
