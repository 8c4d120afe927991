// Stand-in for ObroRo.Interop.CaseAccess (interop of the suite's licensed native case accessor): the coclass of
// the accessor. Only its class id is used, to ask the licensed-object launcher for it.
using System.Runtime.InteropServices;

namespace ObroRo.Interop.CaseAccess
{
    [ComImport]
    [Guid("5c1e8d2a-94f7-4b3e-a6d0-3f82b9c47e15")]
    [ClassInterface(ClassInterfaceType.None)]
    public class CaseAccessorClass
    {
    }
}
