/*
 * A named color schema whose Name is read-write; it exposes nothing else and has no Save of its
 * own.
 */
using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract
{
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("A94FC82A-60E3-493d-A13B-18C355B0168B")]
    public interface IColorSchema
    {
        string Name { get; set; }
    }
}
