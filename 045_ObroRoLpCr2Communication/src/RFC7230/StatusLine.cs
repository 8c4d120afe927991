using System;
using System.Net;
using System.Linq;

namespace ObroRo.LpCr2.Communication.RFC7230
{
    /// <summary>
    /// <see href="http://tools.ietf.org/html/rfc7230#section-3.1.2">Status Line Section (3.1.2)</see>
    /// </summary>
    internal sealed class StatusLine : StartLine
    {
        #region remarks

        //  3.1.2. Status Line
        //
        //  The first line of a response message is the status-line, consisting
        //  of the protocol version, a space(SP), the status code, another space,
        //  a possibly empty textual phrase describing the status code, and
        //  ending with CRLF.

        //     status-line = HTTP-version SP status-code SP reason-phrase CRLF

        //  The status-code element is a 3-digit integer result code of the
        //  attempt to understand and satisfy the request.Status codes are
        //  defined in Section 6 of[RFC7231]. The status codes listed at
        //  <see href="http://www.iana.org/assignments/http-status-codes">IANA Status Codes</see>
        // are the extent of those currently defined for use in HTTP.

        //  The reason-phrase element exists for the sole purpose of providing a
        //  textual description associated with the numeric status code, mostly
        //  out of deference to earlier Internet application protocols that were
        //  more frequently used with interactive text clients.  A client SHOULD
        //  ignore the reason-phrase content.

        //     status-code    = 3DIGIT
        //     reason-        phrase = *(HTAB / SP / VCHAR / obs-text)
        //  A reinterpreting status line can be produced only with HTTP/0.9 and
        //  HTTP/1.0.
        #endregion

        #region Checking the length of the Start Line

        /// <summary>
        /// 3.1.  Start Line: it is RECOMMENDED that all HTTP senders and recipients
        /// support, at a minimum, request-line, status-line, and field line lengths of 8000 octets.".
        /// </summary>
        public const int MaxLength = 8000;

        #endregion

        /// <summary>
        /// Initializes new instance of the <see cref="StatusLine"/> type.
        /// </summary>
        public StatusLine()
        {
            // by default HTTP/1.1 is the most popular version of HTTP implementations that suits us as well
            this.ProtocolVersion = HttpVersion.Version11;
            // by default the status code is 200 (OK)
            this.StatusCode = HttpStatusCode.OK;
            // by default the reason phrase is empty
            this.ReasonPhrase = String.Empty;
        }

        /// <summary>
        /// The protocol version.
        /// </summary>
        public Version ProtocolVersion { get; set; }

        /// <summary>
        /// The status code indicating response result.
        /// </summary>
        public HttpStatusCode StatusCode { get; set; }

        /// <summary>
        /// The textual description of the status code.
        /// </summary>
        public string ReasonPhrase { get; set; }

        #region public methods

        /// <summary>
        /// Parses the raw status line.
        /// </summary>
        /// <param name="rawLine">The line to parse.</param>
        /// <returns>The <see cref="StatusLine"/> structure.</returns>
        /// <exception cref="HttpMessageParserException">Thrown if the status line format is not supported.</exception>
        public static StatusLine Parse(string rawLine)
        {
            if (String.IsNullOrEmpty(rawLine))
                throw HttpMessageParserExceptionHelper.CreateStatusLineMandatoryException();

            const int STATUS_LINE_PARTS = 3;
            const char STATUS_LINE_SEPARATOR = ' ';
            // Splitting into at most three parts keeps spaces inside the reason phrase: "HTTP/1.1
            // 404 Not Found" gives "HTTP/1.1", "404" and "Not Found".
            var tokens = rawLine.Split(new[] {STATUS_LINE_SEPARATOR}, STATUS_LINE_PARTS);
            
            // there are two mandatory parts and an optional one
            if(tokens.Length < STATUS_LINE_PARTS - 1)
                throw HttpMessageParserExceptionHelper.CreateStatusLineSyntaxException();

            const int HTTP_VERSION_INDEX = 0;
            var httpVersion = tokens[HTTP_VERSION_INDEX];

            const int STATUS_CODE_INDEX = 1;
            var statusCode = tokens[STATUS_CODE_INDEX];

            const int REASON_PHRASE_INDEX = 2;
            // Without a third part the reason phrase is null, unlike the empty default set by the
            // constructor. "HTTP/1.1 200 " with a trailing space yields an empty phrase instead.
            var reasonPhrase = tokens.Length > STATUS_LINE_PARTS - 1 ? tokens[REASON_PHRASE_INDEX] : default(string);
            
            // Parts must be separated by exactly one space. A double space makes the status code
            // empty and a leading space makes the version empty, and both are rejected. The
            // version is checked before the status code, so a line bad in both places reports the
            // version.
            EnsureAccurateHttpVersion(httpVersion);
            EnsureAccurateStatusCode(statusCode);
            
            // int.Parse only sees the three digits verified above, so the code is 0..999. The cast
            // to HttpStatusCode keeps numeric values that have no named member.
            var result = new StatusLine
            {
                ProtocolVersion = StatusLine.ParseProtocolVersion(httpVersion),
                StatusCode = (HttpStatusCode) int.Parse(statusCode),
                ReasonPhrase = reasonPhrase
            };

            return result;
        }        

        #endregion

        #region private methods

        /// <summary>
        /// Ensures that accurate the HTTP version.
        /// </summary>
        /// <param name="httpVersion">The HTTP version to check.</param>
        /// <exception cref="HttpMessageParserException">Thrown if the HTTP version is not supported.</exception>
        private static void EnsureAccurateHttpVersion(string httpVersion)
        {
            if (!StartLine.IsSupportedHttpVersion(httpVersion))
                throw HttpMessageParserExceptionHelper.CreateStatusLineUnknownHttpVersionException();
        }

        /// <summary>
        /// Ensures that accurate the HTTP status code.
        /// </summary>
        /// <param name="statusCode">The HTTP status code to check.</param>
        /// <exception cref="HttpMessageParserException">Thrown if the HTTP status code is not supported.</exception>
        private static void EnsureAccurateStatusCode(string statusCode)
        {
            // because the HTTP status code is a 3-digit integer result code
            if(statusCode == null || statusCode.Length != 3 || statusCode.ToCharArray().Any(c => !Char.IsDigit(c)))
                throw HttpMessageParserExceptionHelper.CreateStatusLineUnknownStatusCodeException();
        }        

        #endregion
    }
}
