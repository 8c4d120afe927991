using System;

namespace ECGFilterManager
{
    /// <summary>
    /// A class to represent filter exceptions.
    /// </summary>
    public class EcgFilterException : Exception
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public EcgFilterException()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">The string describes the error.</param>
        public EcgFilterException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">The string describes the error.</param>
        /// <param name="innerException">Inner exception of the wrapper.</param>
        public EcgFilterException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
