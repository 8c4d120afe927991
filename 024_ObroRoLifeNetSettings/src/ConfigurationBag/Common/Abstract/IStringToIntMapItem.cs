/*
 * One IStringToIntMap entry: a read-only Name and an integer SettingValue that callers can change
 * in place.
 */
using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.Common.Abstract
{
    [Guid("81A0A889-9971-4360-85EC-1BA497B32197")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IStringToIntMapItem
    {
        int SettingValue { get; set; }

        string Name { get; }
    }
}
