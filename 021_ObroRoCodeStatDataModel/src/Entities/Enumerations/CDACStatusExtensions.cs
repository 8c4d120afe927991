/*
 * Classifies a CDACStatus as failed or successful and turns it into a localized error message.
 * NotProcessed counts as neither failed nor successful, and statuses without an error map to an
 * empty message.
 */
using System;
using ObroRo.CodeStatDataModel.Resources;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public static class CDACStatusExtensions
    {
        #region public properties
        public static bool IsFailed(this CDACStatus status)
        {
            return ((status == CDACStatus.InadequateImpedance)
                 || (status == CDACStatus.UnsupportedModel)
                 || (status == CDACStatus.Unexpected));
        }

        public static bool IsSuccessful(this CDACStatus status)
        {
            return ((status == CDACStatus.Successfully)
                 || (status == CDACStatus.NotApplicable));
        }
        #endregion

        #region public methods
        /// <summary>
        /// A status not listed in the switch throws ArgumentOutOfRangeException rather than giving
        /// an empty message, so each new CDACStatus value needs its own case here.
        /// </summary>
        public static string ToLocalizedErrorString(this CDACStatus status)
        {
            switch (status)
            {
                case CDACStatus.NotProcessed:
                case CDACStatus.Successfully:
                case CDACStatus.NotApplicable:
                    return String.Empty;

                case CDACStatus.Unexpected:
                    return LocalizableStrings.CDACStatusUnexpectedError;

                case CDACStatus.InadequateImpedance:
                    return LocalizableStrings.CDACStatusInadequateImpedance;

                case CDACStatus.UnsupportedModel:
                    return LocalizableStrings.CDACStatusUnsupportedModel;
                    
                default:
                    throw new ArgumentOutOfRangeException("status");
            }
        }
        #endregion
    }
}
