using System;
using System.Runtime.Serialization;

namespace ObroRo.ConverterBase
{
  /// <summary>
  /// Exception to be thrown for invalid CRC errors in converter data.
  /// </summary>
  [Serializable]
  public class InvalidCrcException : ConverterException
  {
    /// <summary>
    /// This code differs from the ConverterException code. Because this type derives from
    /// ConverterException, handlers for that type also catch CRC failures; Convert, for example,
    /// rethrows them unchanged.
    /// </summary>
    private const int ExceptionHResult = unchecked((int)0xA000000D);

    #region Construction
    /// <summary>
    /// Initializes a new instance of the <see cref="InvalidCrcException"/> class.
    /// </summary>
    public InvalidCrcException()
    {
      // The base constructor first assigns its own code. This assignment replaces it, so callers
      // observe the CRC code.
      HResult = ExceptionHResult;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InvalidCrcException"/> class    
    /// with the specified message.
    /// </summary>
    /// <param name="message">The message.</param>
    public InvalidCrcException(String message)
      : base(message)
    {
      HResult = ExceptionHResult;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InvalidCrcException"/> class    
    /// with the specified message and inner exception.
    /// </summary>
    /// <param name="message">The message.</param>
    /// <param name="innerException">The inner exception.</param>
    public InvalidCrcException(String message, Exception innerException)
      : base(message, innerException)
    {
      HResult = ExceptionHResult;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InvalidCrcException"/> class for use in serialization
    /// across application domains.
    /// </summary>
    /// <param name="info">Serialization info to deserialize the exception from.</param>
    /// <param name="context">The serialization context.</param>
    protected InvalidCrcException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      // Overrides the value restored from serialization, as in the base type.
      HResult = ExceptionHResult;
    }
    #endregion Construction
  }
}
