/*
 * Enumerates survival outcomes with explicit integer values from 0 (None) through 9.
 */
namespace ObroRo.ZalleNo.CaseAccess
{
    internal enum XSurvivalStatus
    {
        None = 0,
        DiedInField = 1,
        DiedInED = 2,
        DiedInHosp = 3,
        DiedIn1YrOfHospDisch = 4,
        AliveNoTransport = 5,
        AliveAtED = 6,
        AliveAtHosp = 7,
        AliveAtHospDisch = 8,
        AliveAt1YrOfHospDisch = 9,
    }
}
