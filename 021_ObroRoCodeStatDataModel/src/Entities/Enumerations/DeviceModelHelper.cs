/*
 * Converts between the DeviceModel enum and text. ToLocalizedString maps each model to a resource
 * string, optionally the trademark variant. GetDeviceModelFromString parses free text into a
 * model, and GetDeviceModel reads a device's ModelType and hands it to that parser. The two
 * directions are not inverses: the parser never returns Unspecified or None, and the localizer
 * returns resource text rather than the parse keys.
 */
using System;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    
    /// <summary>
    /// Class for localization and conversion of supported device models
    /// </summary>
    public static class DeviceModelHelper
    {
        /// <summary>
        /// withTrademark changes the result only for models that have a TM resource. Unknown, None,
        /// Multi and the FM models ignore it. For example, LP15 with withTrademark true returns
        /// DeviceModelLP15TM, and with false returns DeviceModelLP15.
        /// </summary>
        public static string ToLocalizedString(this DeviceModel model, bool withTrademark=false)
        {
            switch (model)
            {
                case DeviceModel.Unspecified:
                    // Unspecified yields an empty string rather than resource text.
                    return string.Empty;

                case DeviceModel.Unknown:
                    return LocalizableStrings.DeviceModelUnknown;

                case DeviceModel.None:
                    return LocalizableStrings.DeviceModelNone;

                case DeviceModel.Multi:
                    return LocalizableStrings.DeviceModelMulti;

                case DeviceModel.LP11:
                    return withTrademark ? LocalizableStrings.DeviceModelLP11TM : LocalizableStrings.DeviceModelLP11;

                case DeviceModel.LP12:
                    return withTrademark ? LocalizableStrings.DeviceModelLP12TM : LocalizableStrings.DeviceModelLP12;

                case DeviceModel.LPK12:
                    return withTrademark? LocalizableStrings.DeviceModelLPK12TM : LocalizableStrings.DeviceModelLPK12;

                case DeviceModel.LP15:
                    return withTrademark? LocalizableStrings.DeviceModelLP15TM : LocalizableStrings.DeviceModelLP15;

                case DeviceModel.LP20:
                    return withTrademark? LocalizableStrings.DeviceModelLP20TM : LocalizableStrings.DeviceModelLP20;

                case DeviceModel.LP500:
                    return withTrademark? LocalizableStrings.DeviceModelLP500TM : LocalizableStrings.DeviceModelLP500;

                case DeviceModel.LP1000:
                    return withTrademark ? LocalizableStrings.DeviceModelLP1000TM : LocalizableStrings.DeviceModelLP1000;

                case DeviceModel.LPCRP:
                    return withTrademark? LocalizableStrings.DeviceModelLPCRPTM : LocalizableStrings.DeviceModelLPCRP;

                case DeviceModel.FM:
                    return LocalizableStrings.DeviceModelFM;

                case DeviceModel.FM510:
                    return LocalizableStrings.DeviceModelFM510;

                case DeviceModel.FM610:
                    return LocalizableStrings.DeviceModelFM610;

                case DeviceModel.FM710:
                    return LocalizableStrings.DeviceModelFM710;

                case DeviceModel.TrueCPR:
                    return withTrademark? LocalizableStrings.DeviceModelTrueCPRTM : LocalizableStrings.DeviceModelTrueCPR;

                case DeviceModel.LPCR2:
                    return withTrademark? LocalizableStrings.DeviceModelLPCR2TM : LocalizableStrings.DeviceModelLPCR2;
            }

            // Any value without a case above, such as an integer cast to DeviceModel, ends here
            // with an exception instead of a string.
            throw new ArgumentOutOfRangeException("model");
        }

        /// <summary>
        /// Converts a string to a DeviceModel enum value
        /// </summary>
        public static DeviceModel GetDeviceModelFromString(this string deviceModel)
        {
            // Null becomes empty and surrounding whitespace is removed, so null, "" and "  " all
            // fall through to the default and yield Unknown.
            deviceModel = (deviceModel ?? string.Empty).Trim();

            // Matching is case-insensitive because the input is upper-cased before comparison, so
            // " lp15 " parses as LP15.
            switch (deviceModel.ToUpper())
            {
                case "MULTI":
                    return DeviceModel.Multi;

                case "LP11":
                    return DeviceModel.LP11;

                case "LP12":
                    return DeviceModel.LP12;

                case "LPK12":
                    return DeviceModel.LPK12;

                case "LP15":
                    return DeviceModel.LP15;

                case "LP20":
                // Several spellings map to one model: "LP20", "LP20E" and "LP20_EMA" all yield
                // LP20.
                case "LP20E":
                case "LP20_EMA":
                    return DeviceModel.LP20;

                case "LP500":
                    return DeviceModel.LP500;

                case "LP1000":
                // "L1000" is accepted as well as "LP1000"; both yield LP1000.
                case "L1000":
                    return DeviceModel.LP1000;

                case "LPCRP":
                    return DeviceModel.LPCRP;

                case "FM":
                    return DeviceModel.FM;

                case "FM510":
                    return DeviceModel.FM510;

                case "FM610":
                    return DeviceModel.FM610;

                case "FM710":
                    return DeviceModel.FM710;

                case "TRUECPR":
                    return DeviceModel.TrueCPR;

                case "LPCR2":
                    return DeviceModel.LPCR2;

                // Unrecognised text returns Unknown rather than throwing, so callers cannot tell a
                // blank model from an unknown one.
                default:
                    return DeviceModel.Unknown;
            }
        }

        /// <summary>
        /// Converts a pointer to an lifenet device to a DeviceModel enum value
        /// </summary>
        public static DeviceModel GetDeviceModel(this IDevice device)
        {
            // A null device throws, unlike a null string passed to GetDeviceModelFromString, which
            // gives Unknown.
            if (device == null) { throw new ArgumentNullException("device"); }

            // ModelType gets the same trimming and upper-casing, so a null or unmatched ModelType
            // yields Unknown.
            return GetDeviceModelFromString(device.ModelType);
        }
    }
}
