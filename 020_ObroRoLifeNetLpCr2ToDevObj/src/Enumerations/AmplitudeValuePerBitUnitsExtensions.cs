using System;
using System.Diagnostics.CodeAnalysis;

namespace ObroRo.LifeNetLpCr2ToDevObj.Enumerations
{
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "uint",
        Justification = "uint is a valid type in the sample")]	
    internal static class AmplitudeValuePerBitUnitsExtensions
    {
        /// <summary>
        /// Converts the xml value to the pdo scale.  The xml value is typically the PD Amplitude value
        /// </summary>
        /// <param name="units"></param>
        /// <param name="xmlValue"></param>
        /// <returns></returns>
        public static int XmlValueToPdoValue(this AmplitudeValuePerBitUnits units, uint xmlValue)
        {
            // Only the hundredths-of-micro units are handled; any other unit throws
            // ArgumentException.
            switch(units)
            {
                case AmplitudeValuePerBitUnits.HundredthsMicroOhms:
                case AmplitudeValuePerBitUnits.HundredthsMicroVolts:
                    // Inverts the per-bit size, e.g. 100000000 / 19455 ≈ 5140.06, which is
                    // truncated to 5140.
                    return  (int)(100000000.0 / xmlValue);
                default:
                    throw new ArgumentException();
            }
        }
    }
}
