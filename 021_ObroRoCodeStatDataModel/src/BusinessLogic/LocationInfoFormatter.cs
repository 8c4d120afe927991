/*
 * Turns a location record into one localized line of text. Format returns an empty string for a
 * record that is not filled; otherwise it builds a device label and an address label with the two
 * private helpers and puts them, with the transmission time, into a localized format string. The
 * helpers read properties directly, so they need a non-null record with a non-null parent device
 * record.
 */
using System.Diagnostics.CodeAnalysis;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;

namespace ObroRo.CodeStatDataModel.BusinessLogic
{
    /// <summary>
    ///   Used to format <see cref="ILocationInfoEntity"/> class.
    /// </summary>
    public static class LocationInfoFormatter
    {
        /// <summary>
        ///   Formats <see cref="ILocationInfoEntity"/> object to arbitrary culture-aware string.
        /// </summary>
        /// <param name="locationInfo">Object that should be formatted.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "argument has already been tested")]
        public static string Format(ILocationInfoEntity locationInfo)
        {
            // IsFilled is checked before any other property is read, so an unfilled record gives
            // empty text without touching the parent device record.
            if (!locationInfo.IsFilled)
            {
                return string.Empty;
            }

            string deviceIdentificationString = FormatDeviceIdentificationString(locationInfo);
            string addresses = FormatLocationAddress(locationInfo);

            // Placeholder 0 gets the device label, 1 the address label and 2 the transmission
            // time, which is formatted with the current culture.
            return string.Format(Resources.LocalizableStrings.LocationInfoFormatString,
                                        deviceIdentificationString,
                                        addresses,
                                        locationInfo.TransmissionTime
                                        );
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "argument is always verified by caller")]
        private static string FormatLocationAddress(ILocationInfoEntity locationInfo)
        {
            // If the localized type is empty, the type part is left out of the result.
            string localizedLocationType = locationInfo.Type.ToLocalizedStringLowerCase();

            // These can be optional:
            string locationDescriptionAndAddress = string.IsNullOrEmpty(locationInfo.Description)
                                                        ? locationInfo.MACAddress
                                                        : string.Format(Resources.LocalizableStrings.LocationInfoAddressFormatString,
                                                                        locationInfo.Description,
                                                                        locationInfo.MACAddress);

            // Example: with an empty Description and a non-empty type, the full-address format
            // gets the MAC address alone plus the type; with both Description and type empty, the
            // result is just the MAC address.
            return string.IsNullOrEmpty(localizedLocationType) 
                        ? locationDescriptionAndAddress
                        : string.Format(Resources.LocalizableStrings.LocationInfoFullAddressFormatString,
                                        locationDescriptionAndAddress,
                                        localizedLocationType);
        }

        // Precondition: locationInfo != null
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        private static string FormatDeviceIdentificationString(ILocationInfoEntity locationInfo)
        {
            // DeviceId is used when it is not null or empty, and the serial number otherwise; if
            // both are empty, only the model string is returned, without the identification
            // format.
            string deviceIdentificationString =
                string.IsNullOrEmpty(locationInfo.ParentDevicePatientRecord.DeviceId)
                    ? locationInfo.ParentDevicePatientRecord.DeviceSerialNumber
                    : locationInfo.ParentDevicePatientRecord.DeviceId;

            // may be empty, in that case we should print only the model
            return string.IsNullOrEmpty(deviceIdentificationString)
                        ? locationInfo.ParentDevicePatientRecord.DeviceModelString
                        : string.Format(Resources.LocalizableStrings.LocationInfoDeviceIdentificationFormatString,
                                        locationInfo.ParentDevicePatientRecord.DeviceModelString,
                                        deviceIdentificationString);
        }
    }
}
