/*
 * A service that gives the temporary file manager and cleans up its storage, with a flag for
 * starting a garbage collection.
 */
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.TempFilesManagement;

namespace ObroRo.CSS.ToolBox.ServiceLocator.Abstract
{
    [ComVisible(true)]
    public interface ITempFileService : IService
    {
        ITempFileManager TempFileManager { get; }

        void CleanupStorage(bool initiateGarbageCollection);
    }
}
