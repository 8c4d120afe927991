/*
 * Supplies two COM category identifiers as strings, one for property page implementations and one
 * for exporters. Both are read-only, and the interface is IUnknown-based, so it cannot be
 * late-bound.
 */
using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.ComponentsCategories.Abstract
{
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("2D0F0E25-AB05-49EB-A43E-81121D86C51A")]
    public interface IComponentCategories
    {
        string PropertyPageImplCATID { get; }
        string ExporterCATID { get; }
    }
}
