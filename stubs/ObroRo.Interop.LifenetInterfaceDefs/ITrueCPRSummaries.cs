// Stands in for the interface ITrueCPRSummaries of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface ITrueCPRSummaries
    {
        void Add(byte b1, byte b2, byte b3, byte b4, ushort u1, ushort u2, short s1, short s2, short s3, short s4, short s5, short s6, short s7, short s8, short s9, short s10, ushort u3);
    }
}
