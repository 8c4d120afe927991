// Stands in for the enum EntryType of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum EntryType
    {
        ENTRY_AUTO_SELF_TEST = 0,
        ENTRY_AUTO_TEST_POWER_ON = 1,
        ENTRY_BATTERY_CHANGED = 2,
        ENTRY_BATTERY_DATA = 3,
        ENTRY_BATTERY_REMOVED = 4,
        ENTRY_BATTERY_REPLACED = 5,
        ENTRY_CHARGE_PAK_CHANGED = 6,
        ENTRY_CHARGE_PAK_REMOVED = 7,
        ENTRY_DAILY_AUTO_TEST = 8,
        ENTRY_DEVICE_POWER_OFF = 9,
        ENTRY_RECHARGE_CHECK = 10,
        ENTRY_SELF_TEST = 11,
        ENTRY_SIMPLE_USER_TEST = 12,
        ENTRY_USER_POWER_OFF = 13,
        ENTRY_USER_POWER_ON = 14,
        ENTRY_USER_TEST = 15,
        ENTRY_WEEKLY_AUTO_TEST = 16
    }
}
