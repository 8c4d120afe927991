// Stand-in for ObroRo.Interop.CaseAndDeviceFile (interop of the native case-file and device-episode component):
// the IStream interface of its type library.
namespace ObroRo.Interop.CaseAndDeviceFile
{
    public interface IStream
    {
        void RemoteRead(ref byte pv, uint cb, ref uint pcbRead);

        void RemoteWrite(ref byte pv, uint cb, ref uint pcbWritten);

        void RemoteSeek(_LARGE_INTEGER dlibMove, uint dwOrigin, ref _ULARGE_INTEGER plibNewPosition);

        void Commit(uint grfCommitFlags);
    }
}
