// Stand-in for ObroRo.Interop.CaseAndDeviceFile (interop of the native case-file and device-episode component):
// the _ULARGE_INTEGER structure of its type library.
namespace ObroRo.Interop.CaseAndDeviceFile
{
    public struct _ULARGE_INTEGER
    {
        public ulong QuadPart;
    }
}
