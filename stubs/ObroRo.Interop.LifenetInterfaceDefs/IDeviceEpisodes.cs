// Stands in for the interface IDeviceEpisodes of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
using System.Collections;

namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface IDeviceEpisodes : IEnumerable
    {
        int Count { get; }
        IDeviceEpisode this[int index] { get; }
        void Add(IDeviceEpisode deviceEpisode);
        void RemoveByIndex(int index);
    }
}
