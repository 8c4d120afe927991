namespace ObroRo.LpCr2.Communication.Repository
{
    /// <summary>
    /// States of an upload job.
    /// </summary>
    internal enum UploadJobStatus
    {
        /// <summary>The upload job has just been created.</summary>
        New         = 0x00,

        /// <summary>The upload job has been requested from remote host and data are being downloaded.</summary>
        InProgress  = 0x01,

        /// <summary>The upload job is completed.</summary>
        Completed   = 0x02,

        /// <summary>The upload job has been terminated.</summary>
        Terminated  = 0x03,

        /// <summary>An error has occurred while uploading the job.</summary>
        Error       = 0x7FFFFFFF
    }
}
