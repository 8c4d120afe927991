using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ObroRo.CSS.ToolBox.TempFilesManagement;
using ObroRo.LpCr2.Communication.Resources;

namespace ObroRo.LpCr2.Communication.Repository
{
    /// <summary>
    /// Convenient summarized class for upload job.
    /// </summary>
    internal sealed class UploadJob
    {
        #region fields

        /// <summary>
        /// Job identifier.
        /// </summary>
        private static long _automaticId;

        /// <summary>
        /// Temporary files manager.
        /// </summary>
        private readonly ITempFileManager _tempFileManager;

        #endregion

        #region public properties

        /// <summary>
        /// Gets job identifier.
        /// </summary>
        public long Id { get; private set; }

        /// <summary>
        /// Gets job upload data type.
        /// </summary>
        public UploadDataType DataType { get; private set; }

        /// <summary>
        /// Gets job status.
        /// </summary>
        public UploadJobStatus Status { get; private set; }

        /// <summary>
        /// Gets job upload data.
        /// </summary>
        public FileInfo UploadData { get; private set; }

        /// <summary>
        /// Gets whether the job is in progress.
        /// </summary>
        public bool InProgress
        {
            get
            {
                var status = this.Status;
                // New and InProgress both count as active. Only the constructor sets New, so a
                // Completed, Terminated or Error job never becomes active again.
                return status == UploadJobStatus.New || status == UploadJobStatus.InProgress;
            }
        }

        /// <summary>
        /// Gets whether the job is completed.
        /// </summary>
        public bool IsCompleted
        {
            get
            {
                var status = this.Status;
                return status == UploadJobStatus.Completed;
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Generates new unique job identifier.
        /// </summary>
        /// <returns>New job identifier.</returns>
        private static long GenerateId()
        {
            // Interlocked keeps ids unique across threads for the life of the process; the first
            // job gets 1.
            return Interlocked.Increment(ref _automaticId);
        }
        
        /// <summary>
        /// Upload data chunks.
        /// </summary>
        private readonly List<UploadDataChunk> _chunks = new List<UploadDataChunk>();

        /// <summary>
        /// Initializes a new instance of the <see cref="UploadJob"/>.
        /// </summary>
        /// <param name="tempFileManager">Temp files manager.</param>
        /// <param name="id">Job identifier.</param>
        /// <param name="dataType">Job upload data type.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="tempFileManager"/> is <see langword="null"/>.</exception>
        private UploadJob(ITempFileManager tempFileManager, long id, UploadDataType dataType)
        {
            if (tempFileManager == null)
                throw new ArgumentNullException("tempFileManager");

            _tempFileManager = tempFileManager;
            Id = id;
            DataType = dataType;
            Status = UploadJobStatus.New;
        }

        /// <summary>
        /// Creates new upload job.
        /// </summary>
        /// <param name="tempFileManager">Temp files manager.</param>
        /// <param name="dataType">Requesting type of data.</param>
        /// <returns>The instance of <see cref="UploadJob"/>.</returns>
        public static UploadJob Create(ITempFileManager tempFileManager, UploadDataType dataType)
        {
            if (tempFileManager == null)
                throw new ArgumentNullException("tempFileManager");
            
            return new UploadJob(tempFileManager, GenerateId(), dataType);
        }

        /// <summary>
        /// Adds new data chunk.
        /// </summary>
        /// <param name="chunkIndex">Chunk index.</param>
        /// <param name="body">Chunk body.</param>
        public void AddChunk(int chunkIndex, byte[] body)
        {
            if (body == null)
                throw new ArgumentNullException("body");

            // Any rejected call moves the job to Error, so one bad chunk ends the whole job. Later
            // AddChunk, Terminate and Complete calls throw as well.
            if (!this.InProgress)
            {
                Status = UploadJobStatus.Error;
                throw UploadExceptionHelper.CreateJobNotAvailableForUploadingException();
            }

            // check for duplicated chunk
            if (this.Contains(chunkIndex))
            {
                // Duplicates are rejected before a temp file is created, and the earlier chunk
                // with this index stays.
                Status = UploadJobStatus.Error;
                throw UploadExceptionHelper.CreateDuplicatedUploadChunkException();
            }

            // Each chunk goes to its own temp file, so chunk bodies are not held in memory.
            var chunkData = new FileInfo(_tempFileManager.GetRandomFileName());
            var chunk = new UploadDataChunk(chunkIndex, this.DataType, chunkData);
            chunk.WriteAllBytes(body);

            // The chunk is registered only after its data was written. Indices need not be
            // contiguous or arrive in order, because Complete sorts them: chunks added as 2, 0, 1
            // are joined as 0, 1, 2.
            _chunks.Add(chunk);
        }

        /// <summary>
        /// Checks whether the job contains chunk with index.
        /// </summary>
        /// <param name="chunkIndex">The chunk index.</param>
        /// <returns>True if job contains chunk with index and false if doesn't.</returns>
        public bool Contains(int chunkIndex)
        {
            // Linear scan over the chunks added so far.
            return _chunks.Any(c => c.Index == chunkIndex);
        }

        /// <summary>
        /// Terminate this job.
        /// </summary>
        public void Terminate()
        {
            // A terminated, completed or failed job cannot be terminated, and the attempt also
            // overwrites its status with Error.
            if (!this.InProgress)
            {
                Status = UploadJobStatus.Error;
                throw UploadExceptionHelper.CreateJobInactiveException();
            }

            // The chunks are kept; a second Terminate call then sets Error and throws.
            Status = UploadJobStatus.Terminated;
        }

        /// <summary>
        /// Completes and merges all upload data chunks.
        /// </summary>
        /// <returns>Queried data.</returns>
        /// <exception cref="UploadException">Thrown when job is not in progress.</exception>
        public FileInfo Complete()
        {
            if (!this.InProgress)
            {
                Status = UploadJobStatus.Error;
                throw UploadExceptionHelper.CreateJobInactiveException();
            }

            // Starts as Error so that any exception while combining leaves the job in Error
            // through the finally block.
            var status = UploadJobStatus.Error;

            try
            {
                // order chunks and combine them into a file.
                UploadData = CombineFiles(_chunks.OrderBy(c => c.Index).Select(c => c.Storage).ToList());
                // clear chunks
                _chunks.Clear();

                // Reached only after combining succeeded and the chunk list was cleared.
                status = UploadJobStatus.Completed;
            }
            finally
            {
                Status = status;
            }


            // With no chunks, UploadData is null even though the status is Completed. With one
            // chunk, it is that chunk's own temp file, not a copy.
            return UploadData;
        }
        
        /// <summary>
        /// Combines file contents into a single file.
        /// </summary>
        /// <param name="files">A sequence of files to combine. They are combined in their order in the <paramref name="files"/> list.</param>
        /// <returns>A file, containing contents of all files combined in the given order.</returns>
        private FileInfo CombineFiles(IList<FileInfo> files)
        {
            if (files == null)
                throw new ArgumentNullException("files");

            // if there are no files to combine
            if (files.Count == 0)
                return null;

            // if there's only one file to process, we don't need to combine
            if (files.Count == 1)
                return files[0];

            // otherwise we combine all files passed:
            var combinedFile = new FileInfo(_tempFileManager.GetRandomFileName());
            // make sure file doesn't exist
            if (combinedFile.Exists)
                combinedFile.Delete();

            // OpenWrite does not truncate an existing file, which is why it was deleted first;
            // otherwise bytes past the new data would remain.
            using (var stream = combinedFile.OpenWrite())
            {
                // Files are appended in list order, one at a time. The chunk files are not deleted
                // here.
                foreach (var f in files)
                    using (var input = f.OpenRead())
                        input.CopyTo(stream);

                stream.Flush();
            }

            // refresh file information
            combinedFile.Refresh();
            // Refresh was called so that Length and Exists describe the written file rather than
            // the state cached when the FileInfo was created.
            return combinedFile;
        }        

        #endregion
    }
}
