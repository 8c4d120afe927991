// Stands in for the interface IAdditionalData of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface IAdditionalData
    {
        ITrueCPRData TrueCPRData();
    }
}
