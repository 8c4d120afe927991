/*
 * Shared persistence contract inherited by the settings groups: a dirty flag plus Reload and Save
 * operations.
 */
using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.Abstract
{
    [Guid("5E265C2E-C25D-4A5D-9C40-A429262C1785")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISettingsBag
    {
        bool IsDirty { get; }

        void Reload();

        void Save();
    }
}
