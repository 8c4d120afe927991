// Stand-in for ObroRo.Interop.CaseAndDeviceFile (interop of the native case-file and device-episode component):
// the coclass interface CaseFile (`new CaseFile()` makes a CaseFileClass).
using System.Runtime.InteropServices;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.Interop.CaseAndDeviceFile
{
    [ComImport]
    [Guid("0d6a3c52-8e47-4b1f-b6d2-71c9e5a0f4d8")]
    [CoClass(typeof(CaseFileClass))]
    public interface CaseFile : ILNCaseFile
    {
    }
}
