// Stand-in for ObroRo.Interop.CaseAndDeviceFile (interop of the native case-file and device-episode component):
// the _LARGE_INTEGER structure of its type library.
namespace ObroRo.Interop.CaseAndDeviceFile
{
    public struct _LARGE_INTEGER
    {
        public long QuadPart;
    }
}
