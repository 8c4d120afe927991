namespace ObroRo.LifeNetLpCr2ToDevObj.Enumerations
{
    /// <summary>
    /// Enum of the allowed Endian indications
    /// </summary>
    internal enum Endian
    {
        /// <summary>
        /// Little is 0 and Big is 1 by declaration order.
        /// </summary>
        Little,
        Big
    }
}
