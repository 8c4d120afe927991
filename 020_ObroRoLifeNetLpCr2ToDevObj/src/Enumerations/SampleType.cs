namespace ObroRo.LifeNetLpCr2ToDevObj.Enumerations
{
    /// <summary>
    /// This is the enumeration of the SampleType
    /// </summary>
    internal enum SampleType
    {
        /// <summary>
        /// UnsignedShort is 0 and Short is 1 by declaration order.
        /// </summary>
        UnsignedShort,
        Short
    }
}
