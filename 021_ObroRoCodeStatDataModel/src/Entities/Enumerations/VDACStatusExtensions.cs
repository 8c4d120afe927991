/*
 * Classifies a VDACStatus as failed or successful and turns it into a localized error message.
 * NotProcessed counts as neither failed nor successful, and statuses without an error map to an
 * empty message.
 */
using System;
using ObroRo.CodeStatDataModel.Resources;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public static class VDACStatusExtensions
    {
        #region public properties
        public static bool IsFailed(this VDACStatus status)
        {
            return ((status == VDACStatus.InadequateCO2)
                 || (status == VDACStatus.UnsupportedModel)
                 || (status == VDACStatus.Unexpected));
        }

        public static bool IsSuccessful(this VDACStatus status)
        {
            return ((status == VDACStatus.Successfully)
                 || (status == VDACStatus.NotApplicable));
        }
        #endregion

        #region public methods
        /// <summary>
        /// A status not listed in the switch throws ArgumentOutOfRangeException rather than giving
        /// an empty message, so each new VDACStatus value needs its own case here.
        /// </summary>
        public static string ToLocalizedErrorString(this VDACStatus status)
        {
            switch (status)
            {
                case VDACStatus.NotProcessed:
                case VDACStatus.Successfully:
                case VDACStatus.NotApplicable:
                    return String.Empty;

                case VDACStatus.Unexpected:
                    return LocalizableStrings.VDACStatusUnexpectedError;

                case VDACStatus.InadequateCO2:
                    return LocalizableStrings.VDACStatusInadequateCO2;

                case VDACStatus.UnsupportedModel:
                    return LocalizableStrings.VDACStatusUnsupportedModel;

                default:
                    throw new ArgumentOutOfRangeException("status");
            }
        }
        #endregion
    }
}
