using System;
using System.IO;

namespace ObroRo.LpCr2.Communication.Repository
{
    /// <summary>
    /// One uploaded chunk of a job's data, kept in its own file.
    /// </summary>
    internal sealed class UploadDataChunk
    {
        /// <param name="index">The chunk index given by the device.</param>
        /// <param name="dataType">The upload data type of the job.</param>
        /// <param name="storage">The file that holds the chunk data.</param>
        public UploadDataChunk(int index, UploadDataType dataType, FileInfo storage)
        {
            if (storage == null)
                throw new ArgumentNullException("storage");

            Index = index;
            DataType = dataType;
            Storage = storage;
        }

        public int Index { get; private set; }

        public UploadDataType DataType { get; private set; }

        public FileInfo Storage { get; private set; }

        /// <summary>
        /// Writes the chunk data into its file, replacing what the file held.
        /// </summary>
        public void WriteAllBytes(byte[] data)
        {
            File.WriteAllBytes(Storage.FullName, data);
            Storage.Refresh();
        }
    }
}
