/*
 * Indexed collection of color schemas with a default schema id and accessors for the current
 * schema and the default schema.
 */
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract
{
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("3351BE96-9E28-4710-BE72-855C52D5999A")]
    public interface IColorSchemas : ISettingsBag
    {
        /// <summary>
        /// DispId 0 makes this int-keyed indexer the default member; the collection declares no
        /// enumerator, so callers loop with Count.
        /// </summary>
        [DispId(0)]
        IColorSchema this[int id] { get; }

        [DispId(1)]
        int Count { get; }

        [DispId(2)]
        int DefaultColorSchemeId { get; }

        IColorSchema GetCurrent();

        IColorSchema GetDefaultColorSchema();
    }
}
