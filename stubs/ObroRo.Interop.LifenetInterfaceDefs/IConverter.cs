// Stands in for the interface IConverter of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
using System.Collections;

namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface IConverter : IEnumerable
    {
        void SetMessageHandler(IConverterMessageHandler messageHandler);
        void Convert(string dataDir);
        void ConvertFile(string dataPath);
    }
}
