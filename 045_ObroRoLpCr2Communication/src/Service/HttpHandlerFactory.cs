using System;
using ObroRo.LpCr2.Communication.Repository;

namespace ObroRo.LpCr2.Communication.Service
{

    /// <summary>
    /// HTTP handler factory.
    /// </summary>
    internal sealed class HttpHandlerFactory
    {
        private readonly UploadJobRepository _repository;

        /// <summary>
        /// Initializes a new instance of the <see cref="HttpHandlerFactory"/>.
        /// </summary>
        /// <param name="repository">The upload jobs repository.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="repository"/> is <see langword="null"/>.</exception>
        public HttpHandlerFactory(UploadJobRepository repository)
        {
            if (repository == null)
                throw new ArgumentNullException("repository");
            _repository = repository;
        }

        /// <summary>
        /// Creates HTTP handler.
        /// </summary>
        /// <param name="deviceTimeDiff">Device time difference.</param>
        /// <returns>HTTP handler instance implementing <see cref="IHttpHandler"/> interface.</returns>
        public IHttpHandler Create(TimeSpan deviceTimeDiff)
        {
            // Each call returns a new handler. All handlers from one factory share the same
            // repository, while the time difference is fixed per handler.
            return new LpCr2HttpHandler(_repository, deviceTimeDiff);
        }
    }
}
