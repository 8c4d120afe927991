namespace ObroRo.LifeNetLpCr2ToDevObj.Enumerations
{
    /// <summary>
    /// Enum of allowed Adult Youth mode changes; this string is written in the
    /// beginning of the log file as the value of the attribute "mode".
    /// </summary>
    internal enum AdultYouth : byte
    {
        /// <summary>
        /// Adult is explicitly 0, so Youth is 1.
        /// </summary>
        Adult = 0,
        Youth
    }
}
