// Stand-in for ObroRo.Interop.CaseAndDeviceFile (interop of the native case-file and device-episode component):
// the IFileBasedStorage interface of its type library (loading with access options).
namespace ObroRo.Interop.CaseAndDeviceFile
{
    public interface IFileBasedStorage
    {
        void LoadEx(string fileName, bool readOnly, bool shareable);
    }
}
