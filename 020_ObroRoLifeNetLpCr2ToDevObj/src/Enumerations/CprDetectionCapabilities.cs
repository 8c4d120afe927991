using System;

namespace ObroRo.LifeNetLpCr2ToDevObj.Enumerations
{
    /// <summary>
    /// Defibrillator supports CPR (chest compression) detection functionality.
    /// These enumerator values will be stored using bitwise OR operator in the standard object.
    /// </summary>
    [Flags]
    internal enum CprDetectionCapabilities : byte
    {
        /// <summary>
        /// Values are combined with bitwise OR, so 3 means both detection capabilities are
        /// supported.
        /// </summary>
        None = 0,
        CanDetectWhenCprIsNotBeingPerformed = 1,
        CanDetectWhenCprIsBeingPerformed = 2,
    }
}
