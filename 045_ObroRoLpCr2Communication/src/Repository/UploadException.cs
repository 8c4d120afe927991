using System;

namespace ObroRo.LpCr2.Communication.Repository
{
    /// <summary>
    /// The exception that is thrown when an error occurs while receiving or reading upload data.
    /// </summary>
    public class UploadException : Exception
    {
        public UploadException(string message, uint error)
            : base(message)
        {
            Error = error;
        }

        public UploadException(string message, uint error, Exception inner)
            : base(message, inner)
        {
            Error = error;
        }

        /// <summary>
        /// The underlying error code (see <see cref="UploadExceptionHelper"/>).
        /// </summary>
        public uint Error { get; private set; }
    }
}
