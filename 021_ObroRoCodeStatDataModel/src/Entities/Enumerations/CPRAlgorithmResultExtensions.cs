/*
 * Turns a CPR algorithm result into a localized error message. Each failure code selects a
 * specific reason string, which is then wrapped in one shared failure format.
 */
using System;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public static class CPRAlgorithmResultExtensions
    {
        #region Public API
        public static string ToLocalizedErrorMessage(this CPRAlgorithmResult result)
        {
            string errorMessage;

            switch (result)
            {
                case CPRAlgorithmResult.UnexpectedCVDACError:
                    errorMessage = LocalizableStrings.CVDACErrorUnexpected;
                    break;
                case CPRAlgorithmResult.UnexpectedSACError:
                    errorMessage = LocalizableStrings.SACErrorUnexpected;
                    break;
                case CPRAlgorithmResult.UnsupportedDevice:
                    errorMessage = LocalizableStrings.CVDACErrorUnsupportedDeviceModel;
                    break;
                case CPRAlgorithmResult.InadequateImpedanceAndCO2:
                    errorMessage = LocalizableStrings.CVDACErrorInadequateImpedanceAndCO2;
                    break;
                case CPRAlgorithmResult.NotProcessedWithCVDAC:
                    errorMessage = LocalizableStrings.SACErrorNotProcessedWithCVDAC;
                    break;
                case CPRAlgorithmResult.Succeeded:
                    // Success returns at once, so it gives an empty string instead of the wrapped
                    // format.
                    return string.Empty;
                default:
                    // Any value not listed here throws rather than producing a message, including
                    // one cast from an unlisted integer.
                    throw new ArgumentOutOfRangeException("result");
            }

            // Only the five failure cases reach this line. The default case throws, so
            // errorMessage is always assigned by then.
            return String.Format(LocalizableStrings.CVDACFailedFormatString, errorMessage);
        }
        #endregion
    }
}
