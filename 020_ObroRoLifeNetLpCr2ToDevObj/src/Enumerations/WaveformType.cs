namespace ObroRo.LifeNetLpCr2ToDevObj.Enumerations
{
    /// <summary>
    /// Enum of the allowed Waveform types
    /// </summary>
    internal enum WaveformType : byte
    {
        /// <summary>
        /// Unspecified is 0 and the waveform kinds take 1 to 3, within the byte range.
        /// </summary>
        Unspecified = 0,
        Edmark,
        BiphasicTruncatedExponential,
        BiphasicGervich
    }
}
