// Stands in for the interface ISettingsDictionary1 of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface ISettingsDictionary1 : ISettingsDictionary
    {
        ISettingsDictionaries Items { get; }
        string Name { get; }
        ISettingsDictionary1 Parent { get; }
        bool IsEncrypted { get; }
    }
}
