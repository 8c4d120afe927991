using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace ObroRo.CodeStatDataModel.Utils.Exceptions
{
    /// <summary>
    /// This exception is thrown when an error occurs on the lower level cache (SQLite) in a <see ref="ICaseSaveController">Lower Level Case Saver</see>. 
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("45E09327-081E-4362-9FA3-2704D502C039")]
    [ProgId("RS10v1CsDataModel.CacheException")]
    [ComVisible(true)]
    public class CacheException : DataModelException
    {
        /// <summary>
        /// unchecked is required because this literal is larger than int.MaxValue. The same bits
        /// become a negative int with the high bit set, which COM treats as a failure code.
        /// </summary>
        private const int CacheExceptionHResult = unchecked((int) 0xA0000004);

        /// <summary>
        /// Default constructor for the <see cref="CacheException"/> class.
        /// </summary>
        public CacheException()
        {
            // Each constructor sets HResult after its base constructor has run, so COM callers
            // always receive this code, whatever the base class set.
            HResult = CacheExceptionHResult;
        }

        /// <summary>
        /// Parameterized constructor for the <see cref="CacheException"/> class.
        /// </summary>
        /// <param name="message">The description of the error that occurred.</param>
        public CacheException(string message) : base(message)
        {
            HResult = CacheExceptionHResult;
        }

        /// <summary>
        /// Constructor for the <see cref="CacheException"/> class takes a description of the error 
        /// and a reference to the exception that occurred in the cache to create a new 
        /// <see cref="CacheException"/> instance.
        /// </summary>
        /// <param name="message">The description of the error that occurred.</param>
        /// <param name="innerException">The exception that occurred and caused the current exception.</param>
        public CacheException (string message, Exception innerException)
            : base (message, innerException)
        {
            HResult= CacheExceptionHResult;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CacheException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        protected CacheException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The deserializing base constructor restores HResult from the stream. Assigning it
            // again afterwards guarantees the fixed value.
            HResult = CacheExceptionHResult;
        }
    }
}
