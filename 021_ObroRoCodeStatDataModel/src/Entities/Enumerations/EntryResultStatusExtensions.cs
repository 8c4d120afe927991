/*
 * Maps each EntryResultStatus value, a type from the Lifenet interop definitions, to a display
 * string from LocalizableStrings whose property name is the member name prefixed with
 * DeviceLogEntryResultStatus. Unlike the field label mapping, there is no empty-string case: every
 * listed status, Unknown included, returns a resource string, and any other value throws
 * ArgumentOutOfRangeException.
 */
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CodeStatDataModel.Resources;
using System;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    /// <summary>
    /// Contains extension methods for <see cref="EntryResultStatus"/>.
    /// </summary>
    public static class EntryResultStatusExtensions
    {
        /// <summary>
        /// Returns localized string for given <see cref="EntryResultStatus"/> value.
        /// </summary>
        /// <param name="resultStatus"><see cref="EntryResultStatus"/> for which to return localized string.</param>
        /// <returns>Localized string for given <see cref="EntryResultStatus"/> value.</returns>
        public static string ToLocalizedString(this EntryResultStatus resultStatus)
        {
            // The cases are listed alphabetically by member name rather than in enum order; since
            // each returns at once, the order does not change which string comes back.
            switch (resultStatus)
            {
                case EntryResultStatus.Fail:
                    return LocalizableStrings.DeviceLogEntryResultStatusFail;
                case EntryResultStatus.Go:
                    return LocalizableStrings.DeviceLogEntryResultStatusGo;
                case EntryResultStatus.Invalid:
                    return LocalizableStrings.DeviceLogEntryResultStatusInvalid;
                case EntryResultStatus.NoGo:
                    return LocalizableStrings.DeviceLogEntryResultStatusNoGo;
                case EntryResultStatus.NotReady:
                    return LocalizableStrings.DeviceLogEntryResultStatusNotReady;
                case EntryResultStatus.OffLine:
                    return LocalizableStrings.DeviceLogEntryResultStatusOffLine;
                case EntryResultStatus.OnLine:
                    return LocalizableStrings.DeviceLogEntryResultStatusOnLine;
                case EntryResultStatus.Pass:
                    return LocalizableStrings.DeviceLogEntryResultStatusPass;
                case EntryResultStatus.Ready:
                    return LocalizableStrings.DeviceLogEntryResultStatusReady;
                case EntryResultStatus.TestNotCompleted:
                    return LocalizableStrings.DeviceLogEntryResultStatusTestNotCompleted;
                // Unknown is an ordinary status with its own text and is distinct from the default
                // branch, which handles values the switch does not name.
                case EntryResultStatus.Unknown:
                    return LocalizableStrings.DeviceLogEntryResultStatusUnknown;
                case EntryResultStatus.Valid:
                    return LocalizableStrings.DeviceLogEntryResultStatusValid;
                // An integer cast to EntryResultStatus without a case here lands in this branch.
                default:
                    throw new ArgumentOutOfRangeException("resultStatus");
            }
        }
    }
}
