// Stands in for the interface ILNCaseFileXml of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface ILNCaseFileXml
    {
        string Data { get; set; }
    }
}
