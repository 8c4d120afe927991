namespace ObroRo.LifeNetLpCr2ToDevObj.Enumerations
{
    /// <summary>
    /// Enum of the allowed Defibrillator Delivery Status.  This enumeration must be
    /// an exact match of the values of the "delivery_status" attribute in the
    /// vs_Defib.xml file.
    /// 
    /// @W:NumberPrefixC23402
    /// </summary>
    internal enum DefibDeliveryStatus : short
    {
        /// <summary>
        /// Values follow the declaration order, OpenAir 0 through AbnormalEnergy 4, so reordering
        /// changes the stored numbers.
        /// </summary>
        OpenAir,
        Disarmed,
        EnergyNotDelivered,
        EnergyDelivered,
        AbnormalEnergy
    }
}
