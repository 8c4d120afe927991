using System;
using System.Net;
using System.Collections.Generic;
using ObroRo.LpCr2.Communication.RFC7230;
using ObroRo.LpCr2.Communication.Resources;

namespace ObroRo.LpCr2.Communication.Service
{
    /// <summary>
    /// Provides convenient utilization of the HTTP response.
    /// </summary>
    internal sealed class HttpResponse
    {
        #region fields

        private readonly HttpMessage _data;

        #endregion

        #region public properties

        /// <summary>
        /// The cast always succeeds, because the constructor accepts only a message whose start
        /// line is a StatusLine and _data is never replaced.
        /// </summary>
        private StatusLine StartLine { get { return ((StatusLine)_data.StartLine); } }
        public HttpStatusCode StatusCode
        {
            get { return this.StartLine.StatusCode; }
            // Changing the code leaves the reason phrase unchanged.
            set { this.StartLine.StatusCode = value; }
        }

        public string StatusDescription
        {
            get { return this.StartLine.ReasonPhrase; }
            set { this.StartLine.ReasonPhrase = value; }
        }

        /// <summary>
        /// Gets the HTTP headers.
        /// </summary>
        public IList<HeaderField> Headers
        {
            // This is the message's own list, so headers added here are written by WriteTo.
            get { return _data.Headers; }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Creates the HTTP response with the succeeded 200 (OK) status code.
        /// </summary>
        /// <returns>The instance of the HTTP response type.</returns>
        public static HttpResponse CreateSucceededResponse()
        {
            // The three factories differ only in the status code; all use HTTP/1.1, an empty
            // reason phrase, no headers and an empty body.
            var startLine = new StatusLine
            {
                ProtocolVersion = HttpVersion.Version11,
                StatusCode = HttpStatusCode.OK,
                ReasonPhrase = String.Empty
            };
            var data = new HttpMessage
            {
                StartLine = startLine,
                Headers = new List<HeaderField>(),
                Body = new byte[0]
            };

            return new HttpResponse(data);
        }

        /// <summary>
        /// Creates the HTTP response with the failed 400 (Bad Request) status code.
        /// </summary>
        /// <returns>The instance of the HTTP response type.</returns>
        public static HttpResponse CreateBadRequestErrorResponse()
        {
            var startLine = new StatusLine
            {
                ProtocolVersion = HttpVersion.Version11,
                StatusCode = HttpStatusCode.BadRequest,
                ReasonPhrase = String.Empty
            };
            var data = new HttpMessage
            {
                StartLine = startLine,
                Headers = new List<HeaderField>(),
                Body = new byte[0]
            };

            return new HttpResponse(data);
        }

        /// <summary>
        /// Creates the HTTP response with the 500 (Internal Server Error) status code.
        /// </summary>
        /// <returns>The instance of the HTTP response type.</returns>
        public static HttpResponse CreateInternalServerErrorResponse()
        {
            var startLine = new StatusLine
            {
                ProtocolVersion = HttpVersion.Version11,
                StatusCode = HttpStatusCode.InternalServerError,
                ReasonPhrase = String.Empty
            };
            var data = new HttpMessage
            {
                StartLine = startLine,
                Headers = new List<HeaderField>(),
                Body = new byte[0]
            };

            return new HttpResponse(data);
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Initializes a new instance of the <see cref="HttpResponse"/>.
        /// </summary>
        /// <param name="data">The source HTTP message.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="data"/> is <see langword="null"/>.</exception>
        /// <exception cref="HttpMessageParserException">Thrown if HTTP message doesn't contain <see cref="StatusLine"/>.</exception>
        private HttpResponse(HttpMessage data)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            // Guards the StatusLine cast used by every status property.
            if (!(data.StartLine is StatusLine))
                throw HttpMessageParserExceptionHelper.CreateHttpResponseCreationException();

            _data = data;
        }

        /// <summary>
        /// Writes http message into the <see cref="HttpStreamWriter"/>.
        /// </summary>
        /// <param name="writer">The http message writer.</param>
        public void WriteTo(HttpStreamWriter writer)
        {
            // Writes the current state, so status and headers must be set before this call.
            writer.Write(_data);
        }
        
        #endregion
    }
}
