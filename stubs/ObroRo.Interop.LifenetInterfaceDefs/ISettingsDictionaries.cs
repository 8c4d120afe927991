// Stands in for the interface ISettingsDictionaries of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
using System.Collections;

namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface ISettingsDictionaries : IEnumerable
    {
        int Count { get; }
        ISettingsDictionary this[int index] { get; }
        ISettingsDictionary1 GetStorage(string storageName);
    }
}
