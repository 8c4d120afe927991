using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.LpCr2.Communication.RFC7230;

namespace ObroRo.LpCr2.Communication.Service
{
    /// <summary>
    /// Provides convenient utilization of the HTTP request.
    /// </summary>
    internal sealed class HttpRequest
    {
        /// <summary>
        /// Resolves a request target in origin form ("/path/Resource.aspx?query").
        /// </summary>
        private static readonly Uri BaseUri = new Uri("http://localhost/");

        private readonly HttpMessage _data;

        private HttpRequest(HttpMessage data, Uri url)
        {
            _data = data;
            Url = url;
        }

        private RequestLine StartLine { get { return (RequestLine)_data.StartLine; } }

        /// <summary>
        /// Gets the request method, as received (case-sensitive).
        /// </summary>
        public string HttpMethod
        {
            get { return StartLine.Method; }
        }

        /// <summary>
        /// Gets the requested resource.
        /// </summary>
        public Uri Url { get; private set; }

        /// <summary>
        /// Gets the HTTP headers.
        /// </summary>
        public IList<HeaderField> Headers
        {
            get { return _data.Headers; }
        }

        /// <summary>
        /// Gets the message body; empty when the request has none.
        /// </summary>
        public byte[] Body
        {
            get { return _data.Body ?? new byte[0]; }
        }

        /// <summary>
        /// Creates the HTTP request from a parsed message.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="data"/> is <see langword="null"/>.</exception>
        /// <exception cref="HttpMessageParserException">Thrown if the message has no <see cref="RequestLine"/> or its request target is no URI.</exception>
        public static HttpRequest Create(HttpMessage data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            var requestLine = data.StartLine as RequestLine;
            Uri url;
            if (requestLine == null || !Uri.TryCreate(BaseUri, requestLine.RequestTarget, out url))
                throw HttpMessageParserExceptionHelper.CreateHttpRequestCreationException();

            return new HttpRequest(data, url);
        }

        /// <summary>
        /// Gets the header field named <paramref name="fieldName"/> (compared case-insensitively), or
        /// <see langword="null"/> if the request has none.
        /// </summary>
        public HeaderField FirstOrDefaultHeader(string fieldName)
        {
            return Headers.FirstOrDefault(h => string.Equals(h.FieldName, fieldName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
