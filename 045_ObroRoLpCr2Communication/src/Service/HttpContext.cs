using System;
using ObroRo.LpCr2.Communication.RFC7230;
using ObroRo.LpCr2.Communication.Repository;

namespace ObroRo.LpCr2.Communication.Service
{
    /// <summary>
    /// Convenient class for the situation when the HTTP request and the HTTP response should be accessed at the same time.
    /// </summary>
    internal sealed class HttpContext
    {
        /// <summary>
        /// HTTP request.
        /// </summary>
        public HttpRequest Request { get; private set; }

        /// <summary>
        /// HTTP response.
        /// </summary>
        public HttpResponse Response { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="HttpContext"/>.
        /// </summary>
        private HttpContext(){}

        #region public methods

        /// <summary>
        /// Creates the instance of the <see cref="HttpContext"/> with the <paramref name="request"/>.
        /// </summary>
        /// <param name="request">The HTTP request.</param>
        /// <returns>The instance of the <see cref="HttpContext"/>,</returns>
        public static HttpContext Create(HttpRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            // Every context starts with a 200 (OK) HTTP/1.1 response that has no headers and an
            // empty body. Any other outcome has to be set on this response afterwards.
            return new HttpContext { Request = request, Response = HttpResponse.CreateSucceededResponse() };
        }
        
        #endregion
    }
}
