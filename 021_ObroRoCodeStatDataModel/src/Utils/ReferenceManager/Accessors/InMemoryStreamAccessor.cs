/*
 * Wraps a stream held in memory as a value accessor, writing its data to a file on request and
 * disposing the stream together with the accessor.
 */
using System.IO;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.Accessors.Abstract;
using ObroRo.CSS.ToolBox;

namespace ObroRo.CodeStatDataModel.Utils.ReferenceManager.Accessors
{
    public class InMemoryStreamAccessor : InMemoryValueAccessor<Stream>
    {
        public InMemoryStreamAccessor(Stream value)
            : base(value)
        {
        }

        protected sealed override void Dispose(bool disposing)
        {
            try
            {
                // The stream is disposed under the accessor's lock on the first dispose only, and
                // the base dispose runs in finally even if that throws.
                if (!IsDisposed)
                {
                    lock (LockContext)
                    {
                        Value.Dispose();
                    }
                }
            }
            finally 
            {
                base.Dispose(disposing);
            }
        }

        public override void SaveCopy(string newPath)
        {
            lock (LockContext)
            {
                try
                {
                    // An existing target is deleted first, and a partial file is removed if
                    // copying fails, so a failed save leaves no file at that path before the
                    // exception is rethrown.
                    if (File.Exists(newPath))
                    {
                        File.Delete(newPath);
                    }

                    using (FileStream newFileStream = File.Create(newPath))
                    {
                        Value.CopyData(newFileStream);
                    }
                }
                catch
                {
                    if (File.Exists(newPath))
                    {
                        File.Delete(newPath);
                    }
                    throw;
                }
            }
        }
   
        public override void SaveAs(string fileName)
        {
            // Saving as a file only writes a copy; the accessor keeps serving the in-memory
            // stream.
            SaveCopy(fileName);
        }


    }
}
