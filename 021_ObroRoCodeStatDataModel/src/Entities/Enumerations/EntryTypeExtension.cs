/*
 * Turns a device log EntryType into a localized display string. Each of the seventeen listed
 * values reads its own property of the resource class LocalizableStrings. Every other value,
 * including numbers with no named member, gets the unknown-test string.
 */
using System;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public static class EntryTypeExtension
    {
        /// <summary>
        /// An extension method, so it can be called as entryType.ToLocalizedString(). The resource
        /// property is read on each call, not cached here.
        /// </summary>
        public static String ToLocalizedString(this ObroRo.Interop.LifenetInterfaceDefs.EntryType entryType)
        {
            switch (entryType)
            {
                case Interop.LifenetInterfaceDefs.EntryType.ENTRY_AUTO_SELF_TEST:
                    return ObroRo.CodeStatDataModel.Resources.LocalizableStrings.DeviceLogEntryAutoSelfTest;
                case Interop.LifenetInterfaceDefs.EntryType.ENTRY_AUTO_TEST_POWER_ON:
                    return ObroRo.CodeStatDataModel.Resources.LocalizableStrings.DeviceLogEntryAutoTestPowerOn;
                case Interop.LifenetInterfaceDefs.EntryType.ENTRY_BATTERY_CHANGED:
                    return ObroRo.CodeStatDataModel.Resources.LocalizableStrings.DeviceLogEntryBatteryChanged;
                case Interop.LifenetInterfaceDefs.EntryType.ENTRY_BATTERY_DATA:
                    return ObroRo.CodeStatDataModel.Resources.LocalizableStrings.DeviceLogEntryBatteryData;
                case Interop.LifenetInterfaceDefs.EntryType.ENTRY_BATTERY_REMOVED:
                    // The resource property is DeviceLogEntryBatterRemoved, and it must be spelled
                    // this way to compile against the resource class.
                    return ObroRo.CodeStatDataModel.Resources.LocalizableStrings.DeviceLogEntryBatterRemoved;
                case Interop.LifenetInterfaceDefs.EntryType.ENTRY_BATTERY_REPLACED:
                    return ObroRo.CodeStatDataModel.Resources.LocalizableStrings.DeviceLogEntryBatteryReplaced;
                case Interop.LifenetInterfaceDefs.EntryType.ENTRY_CHARGE_PAK_CHANGED:
                    return ObroRo.CodeStatDataModel.Resources.LocalizableStrings.DeviceLogEntryChargePakChanged;
                case Interop.LifenetInterfaceDefs.EntryType.ENTRY_CHARGE_PAK_REMOVED:
                    return ObroRo.CodeStatDataModel.Resources.LocalizableStrings.DeviceLogEntryChargePakRemoved;
                case Interop.LifenetInterfaceDefs.EntryType.ENTRY_DAILY_AUTO_TEST:
                    return ObroRo.CodeStatDataModel.Resources.LocalizableStrings.DeviceLogEntryDailyAutoTest;
                case Interop.LifenetInterfaceDefs.EntryType.ENTRY_DEVICE_POWER_OFF:
                    return ObroRo.CodeStatDataModel.Resources.LocalizableStrings.DeviceLogEntryDevicePowerOff;
                case Interop.LifenetInterfaceDefs.EntryType.ENTRY_RECHARGE_CHECK:
                    return ObroRo.CodeStatDataModel.Resources.LocalizableStrings.DeviceLogEntryRechargeCheck;
                case Interop.LifenetInterfaceDefs.EntryType.ENTRY_SELF_TEST:
                    return ObroRo.CodeStatDataModel.Resources.LocalizableStrings.DeviceLogEntrySelfTest;
                case Interop.LifenetInterfaceDefs.EntryType.ENTRY_SIMPLE_USER_TEST:
                    return ObroRo.CodeStatDataModel.Resources.LocalizableStrings.DeviceLogEntrySimpleUserTest;
                case Interop.LifenetInterfaceDefs.EntryType.ENTRY_USER_POWER_OFF:
                    return ObroRo.CodeStatDataModel.Resources.LocalizableStrings.DeviceLogEntryUserPowerOff;
                case Interop.LifenetInterfaceDefs.EntryType.ENTRY_USER_POWER_ON:
                    return ObroRo.CodeStatDataModel.Resources.LocalizableStrings.DeviceLogEntryUserPowerOn;
                case Interop.LifenetInterfaceDefs.EntryType.ENTRY_USER_TEST:
                    return ObroRo.CodeStatDataModel.Resources.LocalizableStrings.DeviceLogEntryUserTest;
                case Interop.LifenetInterfaceDefs.EntryType.ENTRY_WEEKLY_AUTO_TEST:
                    return ObroRo.CodeStatDataModel.Resources.LocalizableStrings.DeviceLogEntryWeeklyAutoTest;
                // Reached by any enum value not named above, since a C# enum variable can hold any
                // value of its underlying type.
                default:
                    return ObroRo.CodeStatDataModel.Resources.LocalizableStrings.DeviceLogEntryUnknownTest;
            }
        }
    }
}
