using System;
using System.Linq;

namespace ObroRo.LpCr2.Communication.RFC7230
{
    /// <summary>
    /// <see href="http://tools.ietf.org/html/rfc7230#section-3.1.1">Request Line Section (3.1.1)</see>
    /// </summary>
    internal sealed class RequestLine : StartLine
    {
        #region remarks

        //  3.1.1.  Request Line
        //
        //  A request-line begins with a method token, followed by a single space
        //  (SP), the request-target, another single space (SP), the protocol
        //  version, and ending with CRLF.

        //     request-line   = method SP request-target SP HTTP-version CRLF

        //  The method token indicates the request method to be performed on the
        //  target resource(Section 4).The request method is case-sensitive.

        //  The request-target identifies the target resource upon which to apply
        //  the request, as defined in Section 5.3.
        //     method         = token

        //  Recipients typically parse the request-line into its component parts
        //  by splitting on whitespace(see Section 3.5), since no whitespace is
        //  allowed in the three components.Unfortunately, some user agents fail
        //  to properly encode hypertext references that have embedded whitespace,
        //  sending the characters directly instead of properly percent-encoding
        //  the disallowed characters.

        //  Recipients of an invalid request-line SHOULD respond with either a
        //  400 (Bad Request) error or a 301(Moved Permanently) redirect with the
        //  request-target properly encoded.  A recipient SHOULD NOT attempt to
        //  autocorrect and then process the request without a redirect, since the
        //  invalid request-line might be deliberately crafted to bypass security
        //  filters along the request chain.

        //  HTTP does not place a predefined limit on the length of a request-line.
        //  A server that receives a method longer than any that it implements
        //  SHOULD respond with a 501(Not Implemented) status code.A server
        //  that receives a request-target longer than any URI it wishes to parse
        //  MUST respond with a 414(URI Too Long) status code (see Section 6.5.12
        //  of[RFC7231]).

        //  Various ad hoc limitations on request-line length are found in
        //  practice. It is RECOMMENDED that all HTTP senders and recipients
        //  support, at a minimum, request-line lengths of 8000 octets.
        #endregion

        #region Checking the length of the Start Line

        /// <summary>
        /// 3.1.  Start Line: it is RECOMMENDED that all HTTP senders and recipients
        /// support, at a minimum, request-line, status-line, and field line lengths of 8000 octets.".
        /// </summary>
        public const int MaxLength = 8000;

        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets the method of the HTTP request.
        /// </summary>
        public string Method { get; set; }

        /// <summary>
        /// Gets or sets the request target of the HTTP request.
        /// </summary>
        public string RequestTarget { get; set; }

        /// <summary>
        /// Gets or sets the protocol version of the HTTP request.
        /// </summary>
        public Version ProtocolVersion { get; set; }

        #endregion

        #region public methods

        /// <summary>
        /// Parses the request line.
        /// </summary>
        /// <param name="rawLine">The raw line to parse.</param>
        /// <returns>The request line.</returns>
        /// <exception cref="HttpMessageParserException">Thrown if the request line is absent or not well-formed.</exception>
        public static RequestLine Parse(string rawLine)
        {
            if (String.IsNullOrEmpty(rawLine))
                throw HttpMessageParserExceptionHelper.CreateRequestLineMandatoryException();

            // A request line always has exactly three parts; a line with fewer than two spaces
            // throws a syntax exception.
            const int REQUEST_LINE_PARTS_AMOUNT = 3;
            const char REQUEST_LINE_SPLITTER = ' ';
            // With a limit of three parts, any extra spaces end up in the last part. "GET /a b
            // HTTP/1.1" gives "GET", "/a" and "b HTTP/1.1", which then fails the version check.
            var tokens = rawLine.Split(new[] {REQUEST_LINE_SPLITTER}, REQUEST_LINE_PARTS_AMOUNT);
            // every line should contain three tokens: method, request target and protocol-version
            if(tokens.Length != REQUEST_LINE_PARTS_AMOUNT)
                throw HttpMessageParserExceptionHelper.CreateRequestLineSyntaxException();
            
            // The parts are validated in the order method, request target, version. A line with
            // several bad parts reports the first of these.
            const int HTTP_METHOD_POSITION = 0;
            var httpMethod = tokens[HTTP_METHOD_POSITION];

            const int HTTP_REQUEST_TARGET_POSITION = 1;
            // The target cannot contain a space, since spaces split the line; every other
            // character must pass IsVisibleChar.
            var httpRequestTarget = tokens[HTTP_REQUEST_TARGET_POSITION];

            const int HTTP_VERSION_POSITION = 2;
            // The version must be exactly "HTTP/1.0" or "HTTP/1.1" with nothing after it, because
            // the rest of the line lands in this part.
            var httpVersion = tokens[HTTP_VERSION_POSITION];

            // parse the method token
            RequestLine.EnsureAccurateMethod(httpMethod);
            // parse the request-target token
            RequestLine.EnsureAccurateRequestTarget(httpRequestTarget);
            // parse the HTTP-version token
            RequestLine.EnsureAccurateHttpVersion(httpVersion);

            // Method and target are stored exactly as received with no case folding, so "get" and
            // "GET" stay distinct.
            var result = new RequestLine
            {
                Method = httpMethod,
                RequestTarget = httpRequestTarget, 
                ProtocolVersion = StartLine.ParseProtocolVersion(httpVersion)
            };

            return result;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Ensures that accurate the method.
        /// </summary>
        /// <param name="method">The method to check.</param>
        /// <exception cref="HttpMessageParserException">Thrown if the method is not supported.</exception>
        private static void EnsureAccurateMethod(string method)
        {
            // check the HTTP method token
            if (!AugmentedBackusNaurForm.IsToken(method))
                throw HttpMessageParserExceptionHelper.CreateRequestLineMethodTokenException();
        }

        /// <summary>
        /// Ensures that accurate the request target.
        /// </summary>
        /// <param name="requestTarget">The request target to check.</param>
        /// <exception cref="HttpMessageParserException">Thrown if the request target is not supported.</exception>
        private static void EnsureAccurateRequestTarget(string requestTarget)
        {
            // check the HTTP request target
            if (requestTarget == null || requestTarget.Any(c => !AugmentedBackusNaurForm.IsVisibleChar(c)))
                throw HttpMessageParserExceptionHelper.CreateRequestLineRequestTargetException();
        }

        /// <summary>
        /// Ensures that accurate the HTTP version.
        /// </summary>
        /// <param name="httpVersion">The HTTP version to check.</param>
        /// <exception cref="HttpMessageParserException">Thrown if the HTTP version is not supported.</exception>
        private static void EnsureAccurateHttpVersion(string httpVersion)
        {
            // check the HTTP version token
            if (!StartLine.IsSupportedHttpVersion(httpVersion))
                throw HttpMessageParserExceptionHelper.CreateRequestLineUnknownHttpVersionException();
        }
        
        #endregion
    }
}
