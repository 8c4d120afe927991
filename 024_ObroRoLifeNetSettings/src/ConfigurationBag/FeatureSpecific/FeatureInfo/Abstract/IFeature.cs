/*
 * Feature description with id, name and description strings. A default string-keyed indexer
 * returns its result marshaled as IDispatch, so COM clients get late-bindable objects.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.FeatureInfo.Abstract
{
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("36AE4318-5C81-4f7e-9BA7-2EFE063B1714")]
    public interface IFeature : ISettingsBag
    {
        [DispId(0)]
        [return :MarshalAs(UnmanagedType.IDispatch)]
        object this[string id] { get; }

        string Id { get; }

        string Name { get; }

        string Description { get; }
    }
}
