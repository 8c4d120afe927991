using ObroRo.CSS.ToolBox.Exceptions;
using System;
using System.Runtime.Serialization;

namespace ObroRo.ConverterBase
{
  /// <summary>
  /// Exception to be thrown for converter specific errors.
  /// </summary>
  [Serializable]
  public class ConverterException : ResuscitationSuiteException
  {
    /// <summary>
    /// unchecked is required because the literal exceeds int.MaxValue, so the value is stored as a
    /// negative int. Every constructor assigns it, so callers across COM see this code.
    /// </summary>
    private const int ExceptionHResult = unchecked((int)0xA000000C);

    #region Construction
    /// <summary>
    /// Initializes a new instance of the <see cref="ConverterException"/> class.
    /// </summary>
    public ConverterException()
    {
      // Replaces whatever HResult the base constructor assigned.
      HResult = ExceptionHResult;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConverterException"/> class    
    /// with the specified message.
    /// </summary>
    /// <param name="message">The message.</param>
    public ConverterException(String message)
      : base(message)
    {
      HResult = ExceptionHResult;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConverterException"/> class    
    /// with the specified message and inner exception.
    /// </summary>
    /// <param name="message">The message.</param>
    /// <param name="innerException">The inner exception.</param>
    public ConverterException(String message, Exception innerException)
      : base(message, innerException)
    {
      HResult = ExceptionHResult;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConverterException"/> class for use in serialization
    /// across application domains.
    /// </summary>
    /// <param name="info">Serialization info to deserialize the exception from.</param>
    /// <param name="context">The serialization context.</param>
    protected ConverterException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      // Assigned after the base has restored its serialized state, so a deserialized exception
      // always carries this code, whatever was stored.
      HResult = ExceptionHResult;
    }
    #endregion Construction
  }
}
