using System;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    /// <summary>
    /// Helpers for using the <see cref="LocationType"/> enum.
    /// </summary>
    public static class LocationTypeExtensions
    {
        /// <summary>
        /// Return the localized lower-case equivalent of a location type.<br/>
        /// This is only used to sub-embed location type into phrases.
        /// </summary>
        public static string ToLocalizedStringLowerCase(this LocationType locationType)
        {
            // NotSpecified yields an empty string, so nothing is embedded in the phrase. Any other
            // unlisted value throws ArgumentOutOfRangeException.
            switch (locationType)
            {
                case LocationType.NotSpecified:
                    return string.Empty;

                case LocationType.Stationary:
                    return LocalizableStrings.LocationTypeStationaryLowerCase;

                case LocationType.Mobile:
                    return LocalizableStrings.LocationTypeMobileLowerCase;
            }

            throw new ArgumentOutOfRangeException();
        }
    }
}
