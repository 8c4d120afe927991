// Stand-in for ObroRo.Interop.CprAnalysis (interop of the native CPR analysis component): the coclass of
// the licensed statistics engine. Only its class id is used, to ask the licensed-object launcher for it.
using System.Runtime.InteropServices;

namespace ObroRo.Interop.CprAnalysis
{
    [ComImport]
    [Guid("d341e6f1-70fc-4670-880b-ecf61146f573")]
    [ClassInterface(ClassInterfaceType.None)]
    public class StatisticalAnalysisClass
    {
    }
}
