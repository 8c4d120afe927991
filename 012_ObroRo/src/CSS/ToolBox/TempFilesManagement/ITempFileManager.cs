using System.IO;

namespace ObroRo.CSS.ToolBox.TempFilesManagement
{
    /// <summary>
    /// Hands out names of files and folders in a temporary storage of its own.
    /// </summary>
    public interface ITempFileManager
    {
        /// <summary>A new path in the storage, without extension; nothing is created there.</summary>
        string GetRandomFileName();

        /// <summary>Creates a new, empty folder in the storage.</summary>
        DirectoryInfo CreateRandomSubdirectory();

        /// <summary>A path in the storage that ends with the given file name; nothing is created there.</summary>
        string AllocatePathForFile(string fileName);

        /// <summary>Copies the file into the storage under its own name and returns the copy.</summary>
        FileInfo CopyToTempStorage(string sourceFileName, bool preserveAttributes);
    }
}
