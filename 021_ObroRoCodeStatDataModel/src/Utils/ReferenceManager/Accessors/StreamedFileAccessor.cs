/*
 * Gives stream access to a file on disk. Capturing opens the file for reading and writing, and
 * releasing disposes that stream. Saving writes either the open stream or the file itself to
 * another path.
 */
using System.IO;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.Accessors.Abstract;
using ObroRo.CSS.ToolBox;

namespace ObroRo.CodeStatDataModel.Utils.ReferenceManager.Accessors
{
    public class StreamedFileAccessor : FileAccessor<Stream>
    {
        public StreamedFileAccessor(string filePath, bool deleteFileOnDisposeOrFinalize)
            : base(filePath, deleteFileOnDisposeOrFinalize)
        {
        }

        protected override Stream OnCaptureValue()
        {
            // FileMode.Open throws if the file is missing instead of creating it.
            return File.Open(FilePath, FileMode.Open, FileAccess.ReadWrite);
        }

        protected override void OnReleaseValue(Stream value)
        {
            value.Dispose();
        }

        protected override void OnSaveCopy(Stream value, string newName)
        {
            // If nothing is captured, the file is copied from disk with
            // attributes set to Normal. Otherwise the stream's contents are written.
            if (value == null)
            {
                FileHelper.CopyWithoutAttributes(FilePath, newName, true, FileAttributes.Normal);
                return;
            }

            try
            {
                // The target is replaced, and any partial file is deleted on failure before the
                // exception is rethrown.
                if (File.Exists(newName))
                {
                    File.Delete(newName);
                }
                using (FileStream newFileStream = File.Create(newName))
                {
                    value.CopyData(newFileStream);
                }
            }
            catch
            {
                if (File.Exists(newName))
                {
                    File.Delete(newName);
                }
                throw;
            }
        }

        protected override void OnSaveAs(Stream stream, string fileName)
        {
            OnSaveCopy(stream, fileName);
            // After the copy, a source file marked for deletion on release is deleted now. The
            // flag is cleared before FilePath moves to the saved file, so the saved file is not
            // deleted on release.
            if (DeleteFileOnFinalRelease && !string.IsNullOrEmpty(FilePath))
            {
                TryDeleteAsync(FilePath);
            }
            DeleteFileOnFinalRelease = false;
            FilePath = fileName;
        }
    }
}
