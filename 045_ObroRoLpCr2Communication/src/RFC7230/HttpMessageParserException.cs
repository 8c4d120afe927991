using ObroRo.LpCr2.Communication.Resources;

namespace ObroRo.LpCr2.Communication.RFC7230
{
    /// <summary>
    /// Provides exception constructors for HTTP message parser exception.
    /// </summary>
    internal static class HttpMessageParserExceptionHelper
    {
        /// <summary>
        /// Creates exception for the stream data reader.
        /// </summary>
        /// <returns>The exception.</returns>
        public static InternalServerErrorException CreateStreamDoesNotSupportReadingException()
        {
            // This is an InternalServerErrorException, not an HttpMessageParserException, so
            // handlers for parse errors do not catch it.
            return new InternalServerErrorException("Stream does not support reading.");
        }

        /// <summary>
        /// Creates exception for the stream data reader.
        /// </summary>
        /// <param name="position">The position of the where issue has been arose.</param>
        /// <returns>The exception.</returns>        
        public static HttpMessageParserException CreateMessageSyntaxException(uint position)
        {
            // The position is the number of octets consumed so far, counting the octet that broke
            // the syntax. Every parser, request-line and status-line exception built here carries
            // PidBlErrorValues.UploadFailed, so callers tell the cases apart by type, not by error
            // value.
            return new HttpMessageParserException("Message contains incorrect symbol at " + position + ".");
        }

        #region Handling with the start line

        #region request line exceptions

        #region Handling with the HTTP-version

        /// <summary>
        /// Creates exception for unknown HTTP-version.
        /// </summary>
        /// <returns>The exception.</returns>
        public static RequestLineUnknownHttpVersionException CreateRequestLineUnknownHttpVersionException()
        {
            // Raised by RequestLine when the version token is neither "HTTP/1.0" nor "HTTP/1.1".
            return new RequestLineUnknownHttpVersionException("Request line contains unknown HTTP version token.");
        }       
        
        #endregion

        /// <summary>
        /// Creates exception for unknown HTTP method token.
        /// </summary>
        /// <returns>The exception.</returns>
        public static RequestLineMethodTokenException CreateRequestLineMethodTokenException()
        {
            return new RequestLineMethodTokenException("Request line contains invalid HTTP method token.");
        }

        /// <summary>
        /// Creates exception for invalid HTTP request target token.
        /// </summary>
        /// <returns>The exception.</returns>
        public static RequestLineRequestTargetException CreateRequestLineRequestTargetException()
        {
            return new RequestLineRequestTargetException("Request line contains invalid HTTP request target token.");
        }

        /// <summary>
        /// Creates exception for a request line that is not well-formed.
        /// </summary>
        /// <returns>The exception.</returns>
        public static RequestLineSyntaxException CreateRequestLineSyntaxException()
        {
            return new RequestLineSyntaxException("Request line is not well-formed.");
        }

        /// <summary>
        /// Creates exception for an absent request line.
        /// </summary>
        /// <returns>The exception.</returns>
        public static RequestLineMandatoryException CreateRequestLineMandatoryException()
        {
            return new RequestLineMandatoryException("Request line is required for HTTP method.");
        }
            
        #endregion
        #region Handling with the total length of the request-line

        /// <summary>
        /// Creates exception for the case of the length of the HTTP line has been exceeded.
        /// </summary>
        /// <returns>The exception.</returns>
        public static RequestLineMaxLengthExceededException CreateMaxLengthExceededException()
        {
            // OctetStreamWrapper.ReadLine raises this for every line it caps. That includes the
            // CRLF after chunk data, not only request lines.
            return new RequestLineMaxLengthExceededException("The length of the request line has been exceeded.");
        }

        #endregion
        #endregion

        #region status line exceptions

        #region Handling with the status-code

        public static StatusLineUnknownStatusCodeException CreateStatusLineUnknownStatusCodeException()
        {
            // Raised when the status code is not exactly three digits.
            return new StatusLineUnknownStatusCodeException("Unknown status code");
        }
 
        #endregion

        #region Handling with the HTTP-version

        public static StatusLineUnknownHttpVersionException CreateStatusLineUnknownHttpVersionException()
        {
            // Raised when the status-line version is not one of the two supported tokens.
            return new StatusLineUnknownHttpVersionException("Unknown HTTP-version.");
        }

        #endregion

        public static StatusLineSyntaxException CreateStatusLineSyntaxException()
        {
            // Raised when the status line has fewer than two space-separated parts.
            return new StatusLineSyntaxException("Status-line is not well-formed.");
        }
        
        public static StatusLineMandatoryException CreateStatusLineMandatoryException()
        {
            // Raised for a null or empty status line.
            return new StatusLineMandatoryException("Status-line is mandatory");
        }
       
        #endregion

        #region Handling with header fields

        /// <summary>
        /// Creates exception when the field line is absent but required.
        /// </summary>
        /// <returns>The exception.</returns>
        public static HttpMessageParserException CreateFieldLineMandatoryException()
        {
            return new HttpMessageParserException("Filed line is required.");
        }

        /// <summary>
        /// Creates exception when the field-name is not compiled with requirements.
        /// </summary>
        /// <returns>The exception.</returns>
        public static HttpMessageParserException CreateFieldLineFieldNameInvalidException()
        {
            return new HttpMessageParserException("Field name token is not compile with requirements.");
        }

        /// <summary>
        /// Creates exception when the field line contains BWS but BWS is not allowed for the case.
        /// </summary>
        /// <returns>The exception.</returns>
        public static HttpMessageParserException CreateFieldLineBwsIsNotAllowedException()
        {
            return new HttpMessageParserException("BWS is not allowed for the field line.");
        }

        /// <summary>
        /// Creates exception when the field-value is not compiled with requirements.
        /// </summary>
        /// <returns>The exception.</returns>
        public static HttpMessageParserException CreateFieldLineFieldValueInvalidException()
        {
            return new HttpMessageParserException("Field value token is not compile with requirements.");
        }

        /// <summary>
        /// Creates exception for the case of the length of the HTTP field has been exceeded.
        /// </summary>
        /// <returns>The exception.</returns>
        public static HttpMessageParserException CreateLengthOfFiledLineHasBeenExceededException()
        {
            return new HttpMessageParserException("The length of the field line has been exceeded.");
        }

        #endregion

        #region Handling with chunk transfer encoding        
        /// <summary>
        /// Creates exception when the chunk-size is not compiled with requirements.
        /// </summary>
        /// <returns>The exception.</returns>
        public static TransferChunkSizeException CreateTransferChunkSizeException()
        {
            // Raised for an empty size line, a line not starting with a hex digit, a size needing
            // more than eight hex digits, or a size that converts to a negative int.
            return new TransferChunkSizeException("The size of the transfer chunk is not compiled with requirements.");
        }

        /// <summary>
        /// Creates exception when the chunk-extension separator is not compiled with requirements.
        /// </summary>
        /// <returns>The exception.</returns>
        public static TransferChunkExtensionSemicolonSyntaxException CreateTransferChunkExtensionSemicolonSyntaxException()
        {
            // Raised when text after the chunk size does not begin with ';', including when it
            // begins with a space.
            return new TransferChunkExtensionSemicolonSyntaxException("The chunk-extension semicolon is not compiled with requirements.");
        }
        
        /// <summary>
        /// Creates exception when the chunk-extension equal-sign separator is not compiled with requirements.
        /// </summary>
        /// <returns>The exception.</returns>
        public static TransferChunkExtensionEqualSignSyntaxException CreateTransferChunkExtensionEqualSignSyntaxException()
        {
            // Raised when an extension name is followed by anything other than '='.
            return new TransferChunkExtensionEqualSignSyntaxException("The chunk-extension equal-sign is not compiled with requirements.");
        }

        /// <summary>
        /// Создает исключение, сообщая о том что лимит по длине чанка превышен.
        /// </summary>
        /// <returns>The exception.</returns>
        public static HttpMessageParserException CreateTransferChunkMaxLengthExceededException()
        {
            return new HttpMessageParserException("Max allowed length of the transfer or extension chunk has been exceeded.");
        }
        #endregion

        /// <summary>
        /// Создает исключение, сообщая о том что после данных чанка нету CR LF.
        /// </summary>
        /// <returns>The exception.</returns>
        public static HttpMessageParserException CreateTransferChunkEndingCrLfException()
        {
            // Raised when one or two characters sit between the chunk data and CRLF; longer runs
            // raise the max-length exception instead. It is a plain HttpMessageParserException,
            // not a TransferChunkException.
            return new HttpMessageParserException("The transfer chunk should end with CRLF.");
        }

        #region Handling with the HTTP version

        /// <summary>
        /// Creates exception for the case when the version of the HTTP message isn't recognized.
        /// </summary>
        /// <returns>The exception.</returns>
        public static HttpMessageParserException CreateUnknownHttpVersionException()
        {
            // Raised both when parsing a version token and by GetProtocolVersion when a Version is
            // neither 1.0 nor 1.1.
            return new HttpMessageParserException("The HTTP version is not recognized.");
        }

        /// <summary>
        /// Creates exception for the case when the HTTP version of the response cannot be created.
        /// </summary>
        /// <returns>The exception.</returns>
        public static HttpMessageParserException CreateHttpResponseCreationException()
        {
            // Raised by HttpResponse when the message's start line is not a StatusLine.
            return new HttpMessageParserException("The HTTP version of the response cannot be created.");
        }

        #endregion

        #region Handling with the chunking

        public static TransferChunkExtensionSyntaxException CreateTransferChunkExtensionSyntaxException()
        {
            return new TransferChunkExtensionSyntaxException("The last symbol of the extension token should be semicolon.");
        }

        public static TransferChunkExtensionNameException CreateTransferChunkExtensionNameException()
        {
            // Passed to ExtractToken for the extension name, so this is what a missing or
            // malformed name after ';' raises.
            return new TransferChunkExtensionNameException("The first symbol of the extension token should be semicolon.");
        }

        public static TransferChunkExtensionTokenException CreateTransferChunkExtensionTokenException()
        {
            // Passed to ExtractToken for an unquoted extension value after '='.
            return new TransferChunkExtensionTokenException("Expected token after semicolon");
        }

        public static TransferChunkExtensionQuotedStringException CreateTransferChunkExtensionQuotedStringException()
        {
            // Passed to ExtractQuotedString when the extension value starts with a double quote.
            return new TransferChunkExtensionQuotedStringException("Expected quoted string after semicolon.");
        }
        
        #endregion
    }

    /// <summary>
    /// Exception for http message parcer.
    /// </summary>
    internal class HttpMessageParserException : PidBlErrorException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HttpMessageParserException"/> type.
        /// </summary>
        /// <param name="message">The message ot the exception.</param>
        public HttpMessageParserException(string message)
            : base(PidBlErrorValues.UploadFailed, message)
        {

        }
    }

    #region chunking exceptions

    /// <summary>
    /// An example process for decoding a chunked body is presented in Section 4.1.3 of
    /// http://tools.ietf.org/html/rfc7230#section-4.1.3
    /// </summary>
    internal class TransferChunkException : HttpMessageParserException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TransferChunkException"/> type.
        /// </summary>
        /// <param name="message">The message ot the exception.</param>
        public TransferChunkException(string message)
            : base(message)
        {

        }
    }

    #region Handling with the chunk size and extensions
    /// <summary>
    /// The size and extension exceptions all derive from TransferChunkException. Catching that type
    /// covers every chunk-line error from TransferChunk.Parse except the missing-CRLF one.
    /// </summary>
    internal class TransferChunkSizeException : TransferChunkException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TransferChunkSizeException"/> type.
        /// </summary>
        /// <param name="message">The message ot the exception.</param>
        public TransferChunkSizeException(string message)
            : base(message)
        {

        }
    }

    /// <summary>
    /// Base of the name, token, quoted-string, semicolon and equal-sign exceptions; catching it
    /// covers all extension errors.
    /// </summary>
    internal class TransferChunkExtensionSyntaxException : TransferChunkException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TransferChunkExtensionSyntaxException"/> type.
        /// </summary>
        /// <param name="message">The message with the extension chunking exception.</param>
        public TransferChunkExtensionSyntaxException(string message)
            : base(message)
        {

        }
    }

    internal class TransferChunkExtensionNameException : TransferChunkExtensionSyntaxException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TransferChunkExtensionNameException"/> type.
        /// </summary>
        /// <param name="message">The message with the extension chunking exception.</param>
        public TransferChunkExtensionNameException(string message)
            : base(message)
        {

        }
    }

    internal class TransferChunkExtensionTokenException : TransferChunkExtensionSyntaxException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TransferChunkExtensionTokenException"/> type.
        /// </summary>
        /// <param name="message">The message with the extension chunking exception.</param>
        public TransferChunkExtensionTokenException(string message)
            : base(message)
        {

        }
    }

    internal class TransferChunkExtensionQuotedStringException : TransferChunkExtensionSyntaxException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TransferChunkExtensionQuotedStringException"/> type.
        /// </summary>
        /// <param name="message">The message with the extension chunking exception.</param>
        public TransferChunkExtensionQuotedStringException(string message)
            : base(message)
        {

        }
    }
    
    internal class TransferChunkExtensionSemicolonSyntaxException : TransferChunkExtensionSyntaxException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TransferChunkExtensionSemicolonSyntaxException"/> type.
        /// </summary>
        /// <param name="message">The message with the extension chunking exception.</param>
        public TransferChunkExtensionSemicolonSyntaxException(string message)
            : base(message)
        {

        }
    }

    internal class TransferChunkExtensionEqualSignSyntaxException : TransferChunkExtensionSyntaxException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TransferChunkExtensionEqualSignSyntaxException"/> type.
        /// </summary>
        /// <param name="message">The message with the extension chunking exception.</param>
        public TransferChunkExtensionEqualSignSyntaxException(string message)
            : base(message)
        {

        }
    }
#endregion
    #endregion

    #region start line exceptions

    /// <summary>
    /// Request line, status line exceptions.
    /// </summary>
    internal class StartLineException : PidBlErrorException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StartLineException"/> type.
        /// </summary>
        /// <param name="message">The message to exception.</param>
        public StartLineException(string message)
            : base(PidBlErrorValues.UploadFailed, message)
        {

        }
    }

    #region request line exceptions

    /// <summary>
    /// Request line exceptions.
    /// </summary>
    internal class RequestLineException : PidBlErrorException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestLineException"/> type.
        /// </summary>
        /// <param name="message">The message to exception.</param>
        public RequestLineException(string message) : base(PidBlErrorValues.UploadFailed, message)
        {

        }
    }

    internal class RequestLineUnknownHttpException : RequestLineException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestLineUnknownHttpException"/> type.
        /// </summary>
        /// <param name="message">The message to exception.</param>
        public RequestLineUnknownHttpException(string message)
            : base(message)
        {

        }
    }

    /// <summary>
    /// Base of the method, request-target and version exceptions, so catching it covers all three
    /// token checks in RequestLine.Parse.
    /// </summary>
    internal class RequestLineUnknownMethodException : RequestLineException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestLineUnknownMethodException"/> type.
        /// </summary>
        /// <param name="message">The message to exception.</param>
        public RequestLineUnknownMethodException(string message)
            : base(message)
        {

        }
    }

    internal class RequestLineMethodTokenException : RequestLineUnknownMethodException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestLineMethodTokenException"/> type.
        /// </summary>
        /// <param name="message">The message to exception.</param>
        public RequestLineMethodTokenException(string message)
            : base(message)
        {

        }
    }

    internal class RequestLineRequestTargetException : RequestLineUnknownMethodException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestLineRequestTargetException"/> type.
        /// </summary>
        /// <param name="message">The message to exception.</param>
        public RequestLineRequestTargetException(string message)
            : base(message)
        {

        }
    }

    /// <summary>
    /// Derives from RequestLineUnknownMethodException, not from RequestLineUnknownHttpException, so
    /// catching the latter does not catch a bad version token.
    /// </summary>
    internal class RequestLineUnknownHttpVersionException : RequestLineUnknownMethodException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestLineUnknownHttpVersionException"/> type.
        /// </summary>
        /// <param name="message">The message to exception.</param>
        public RequestLineUnknownHttpVersionException(string message)
            : base(message)
        {

        }
    }

    /// <summary>
    /// Length of the stream of the format HTTP message should be verified:
    /// RFC7230 3.1 Start Line 'it is RECOMMENDED that all HTTP senders and recipients support, at a minimum, request-line lengths of 8000 octets.' http://tools.ietf.org/html/rfc7230#section-3.1
    /// </summary>
    internal class RequestLineMaxLengthExceededException : RequestLineException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestLineMaxLengthExceededException"/> type.
        /// </summary>
        /// <param name="message">The message to exception.</param>
        public RequestLineMaxLengthExceededException(string message)
            : base(message)
        {

        }
    }

    /// <summary>
    /// Like every request-line exception, this derives from RequestLineException, which sits
    /// directly under PidBlErrorException. Handlers for HttpMessageParserException or
    /// StartLineException therefore do not catch it.
    /// </summary>
    internal class RequestLineSyntaxException : RequestLineException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestLineSyntaxException"/> type.
        /// </summary>
        /// <param name="message">The message to exception.</param>
        public RequestLineSyntaxException(string message)
            : base(message)
        {

        }
    }

    internal class RequestLineMandatoryException : RequestLineException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestLineMandatoryException"/> type.
        /// </summary>
        /// <param name="message">The message to exception.</param>
        public RequestLineMandatoryException(string message)
            : base(message)
        {

        }
    }
    #endregion

    #region status line exceptions

    /// <summary>
    /// Status line exceptions.
    /// </summary>
    internal class StatusLineException : PidBlErrorException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StatusLineException"/> type.
        /// </summary>
        /// <param name="message">The message to exception.</param>
        public StatusLineException(string message)
            : base(PidBlErrorValues.UploadFailed, message)
        {

        }
    }

    /// <summary>
    /// Status-line exceptions derive from StatusLineException, which sits directly under
    /// PidBlErrorException. They are neither HttpMessageParserException nor StartLineException.
    /// </summary>
    internal class StatusLineUnknownStatusCodeException : StatusLineException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StatusLineUnknownStatusCodeException"/> type.
        /// </summary>
        /// <param name="message">The message to exception.</param>
        public StatusLineUnknownStatusCodeException(string message)
            : base(message)
        {

        }
    }

    internal class StatusLineUnknownHttpVersionException : StatusLineException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StatusLineUnknownHttpVersionException"/> type.
        /// </summary>
        /// <param name="message">The message to exception.</param>
        public StatusLineUnknownHttpVersionException(string message)
            : base(message)
        {

        }
    }

    internal class StatusLineSyntaxException : StatusLineException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StatusLineSyntaxException"/> type.
        /// </summary>
        /// <param name="message">The message to exception.</param>
        public StatusLineSyntaxException(string message)
            : base(message)
        {

        }
    }

    internal class StatusLineMandatoryException : StatusLineException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StatusLineMandatoryException"/> type.
        /// </summary>
        /// <param name="message">The message to exception.</param>
        public StatusLineMandatoryException(string message)
            : base(message)
        {

        }
    }
    #endregion

    #endregion
}
