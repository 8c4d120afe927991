/*
 * Outcome codes of a CPR algorithm run, with Succeeded as 0 and each kind of failure as a positive
 * code from 1 to 5.
 */
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("DE3BAFDA-C1E0-490F-961F-177E7BE6B38A")]
    [ComVisible(true)]
    public enum CPRAlgorithmResult
    {
        Succeeded = 0,
        NotProcessedWithCVDAC = 1,
        UnexpectedCVDACError = 2,
        UnexpectedSACError = 3,
        UnsupportedDevice = 4,
        InadequateImpedanceAndCO2 = 5,
    }
}
