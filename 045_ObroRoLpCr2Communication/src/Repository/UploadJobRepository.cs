using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CSS.ToolBox.TempFilesManagement;

namespace ObroRo.LpCr2.Communication.Repository
{
    /// <summary>
    /// Provides a repository of upload jobs and their data chunks.
    /// </summary>
    internal sealed class UploadJobRepository
    {
        /// <summary>
        /// Keys are Int64 while lookups pass Int32 ids, which widen implicitly. The dictionary has
        /// no locking, so concurrent calls need outside synchronization.
        /// </summary>
        private readonly Dictionary<Int64, UploadJob>       _repository = new Dictionary<long, UploadJob>();

        private readonly ITempFileManager                   _tempFileManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="UploadJobRepository"/> class.
        /// </summary>
        /// <param name="tempFileManager">
        /// The temp file manager.
        /// </param>
        public UploadJobRepository(ITempFileManager tempFileManager)
        {
            if (tempFileManager == null)
            {
                throw new ArgumentNullException("tempFileManager");
            }

            _tempFileManager = tempFileManager;
        }

        /// <summary>
        /// Register a new upload job.
        /// </summary>
        /// <param name="dataType">
        /// The data type.
        /// </param>
        /// <returns>
        /// The registered <see cref="UploadJob"/> upload job.
        /// </returns>
        public UploadJob RegisterNewJob(UploadDataType dataType)
        {
            UploadJob newJob = UploadJob.Create(_tempFileManager, dataType);

            // Dictionary.Add throws ArgumentException if a job with the same Id is already
            // registered.
            _repository.Add(newJob.Id, newJob);

            return newJob;
        }

        /// <summary>
        /// Check for the job exist and is in the progress for its upload state.
        /// </summary>
        /// <param name="jobId">
        /// The jobId found in request.
        /// </param>
        /// <returns>
        /// True, if job is at progress upload state; false, otherwise.
        /// </returns>
        public bool EnsureJobInProgress(Int32 jobId)
        {
            // An unknown id gives false rather than throwing.
            return _repository.ContainsKey(jobId) && _repository[jobId].InProgress;
        }

        /// <summary>
        /// Uploads a data chunk for an upload job.
        /// </summary>
        /// <param name="jobId">
        /// The upload job id.
        /// </param>
        /// <param name="chunkIndex">
        /// The chunk index.
        /// </param>
        /// <param name="body">
        /// The data content.
        /// </param>
        /// <returns>
        /// True, if the chunk has been added to a job in in-progress upload state; false, otherwise.
        /// </returns>
        public bool UploadDataChunk(Int32 jobId, Int32 chunkIndex, Byte[] body)
        {
            if (!_repository.ContainsKey(jobId))
            {
                return false;
            }

            UploadJob job = _repository[jobId];

            // The first body for an index wins. A repeated index is rejected and the job is left
            // unchanged.
            if (!job.InProgress || job.Contains(chunkIndex))
            {
                return false;
            }

            job.AddChunk(chunkIndex, body);
            
            return true;
        }

        /// <summary>
        /// Terminates an upload job.
        /// </summary>
        /// <param name="jobId">
        /// The job ID.
        /// </param>
        public void TerminateJob(Int32 jobId)
        {
            if (!_repository.ContainsKey(jobId))
            {
                return;
            }

            UploadJob job = _repository[jobId];

            // Only in-progress jobs are terminated; unknown ids and jobs in other states are left
            // as they are.
            if (job.InProgress)
            {
                job.Terminate();
            }
        }

        /// <summary>
        /// Gets a missed chunk index from upload job with a defined number of chunks.
        /// </summary>
        /// <returns>
        /// The missed chunk index in a specific range (from 0 to <paramref name="chunkNumber"/>).
        /// </returns>
        /// <param name="jobId">
        /// The upload job Id.
        /// </param>
        /// <param name="chunkNumber">
        /// The chunk number.
        /// </param>
        public Int32 GetMissedChunkIndex(Int32 jobId, Int32 chunkNumber)
        {
            // An unknown job returns 0, the same answer as a known job that is missing chunk 0.
            if (!_repository.ContainsKey(jobId))
            {
                return 0;
            }

            UploadJob job = _repository[jobId];
            
            // Returns the lowest missing index in [0, chunkNumber). Example: chunkNumber 4 with
            // chunks 0, 1 and 3 gives 2. With all present, or chunkNumber 0 or less, the result is
            // -1.
            for (int i = 0; i < chunkNumber; i++)
            {
                if (!job.Contains(i))
                {
                    return i;
                }
            } 

            return -1;
        }

        /// <summary>
        /// Completes the specified upload job.
        /// </summary>
        /// <param name="jobId">
        /// The job ID.
        /// </param>
        /// <returns>
        /// True, if job has been completed; false, otherwise.
        /// </returns>
        public bool CompleteJob(Int32 jobId)
        {
            if (!_repository.ContainsKey(jobId))
            {
                return false;
            }

            UploadJob job = _repository[jobId];
            
            if (!job.InProgress)
            {
                return false;
            }

            job.Complete();

            return true;
        }

        /// <summary>
        /// Gets a collection of completed upload jobs.
        /// </summary>
        /// <returns> 
        /// The IEnumerable collection of completed <see cref="UploadJob"/> jobs.
        /// </returns>
        public IEnumerable<UploadJob> GetCompletedJobs()
        {
            // The query is lazy: it reads the jobs only when enumerated, so it sees later changes,
            // and registering a job during enumeration throws InvalidOperationException.
            return from job in _repository.Values where job.IsCompleted select job;
        }
    }
}
