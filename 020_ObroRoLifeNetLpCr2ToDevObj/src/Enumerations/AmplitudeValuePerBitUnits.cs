/*
 * Units for amplitude per bit: hundredths of microohms or microvolts.
 */
namespace ObroRo.LifeNetLpCr2ToDevObj.Enumerations
{
    internal enum AmplitudeValuePerBitUnits
    {
        HundredthsMicroOhms,
        HundredthsMicroVolts
    };
}
