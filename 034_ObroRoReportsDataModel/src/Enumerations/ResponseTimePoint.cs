using System;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.Resources;

namespace ObroRo.ReportsDataModel.Enumerations
{
    /// <summary>
    /// The Response Points in time for calculation of response times
    /// </summary>
    public enum ResponseTimePoint
    {
        /// <summary>
        /// The time the call was received
        /// </summary>
        CallReceipt,

        /// <summary>
        /// The vehicle stopped in QA / Arrived on scene
        /// </summary>
        VehicleStop,

        /// <summary>
        /// The time the patient was arrived / arrived to incident location
        /// </summary>
        ArrivePatient,

        /// <summary>
        /// The time the device was initially powered on
        /// </summary>
        DevicePowerOn,

        /// <summary>
        /// The time the first shock was delivered
        /// </summary>
        FirstShock
    }

    /// <summary>
    /// Extensions on the ResponseTimePoint class
    /// </summary>
    public static class ResponseTimePointExtension
    {
        /// <summary>
        /// Converts a ResponseTimePoint object into a localizable string
        /// </summary>
        /// <param name="responseTimePoint">The object to be converted</param>
        /// <param name="storageType">The type of case</param>
        /// <returns>The converted localizablestring</returns>
        public static string ToLocalizedString(this ResponseTimePoint responseTimePoint, CaseStorageType storageType)
        {
            // storageType matters only for VehicleStop. Incident cases read as team arrival, and
            // every other storage type reads as arrive on scene.
            switch (responseTimePoint)
            {
                case ResponseTimePoint.CallReceipt:
                    return LocalizableStrings.ResponseTimePointCallReceipt;
                case ResponseTimePoint.VehicleStop:
                    return storageType != CaseStorageType.CaseStorageType_Incident ? LocalizableStrings.ResponseTimePointArriveScene : LocalizableStrings.ResponseTimePointTeamArrival;                        
                case ResponseTimePoint.ArrivePatient:
                    return LocalizableStrings.ResponseTimePointArrivePatient;
                case ResponseTimePoint.DevicePowerOn:
                    return LocalizableStrings.ResponseTimePointDevicePowerOn;
                case ResponseTimePoint.FirstShock:
                    return LocalizableStrings.ResponseTimePointFirstShock;
                default:
                    // This is reached only by a value cast from an integer outside the enum's five
                    // members.
                    throw new ArgumentOutOfRangeException("responseTimePoint");
            }
        }
    }
}
