namespace ObroRo.LpCr2.Communication.RFC7230
{
    /// <summary>
    /// This class has been developed for unit testing only.
    /// </summary>
    internal sealed class HttpMessageParserFactory
    {
        /// <summary>
        /// Gets or sets the mock of the <see cref="IHttpMessageParser"/>.
        /// </summary>
        internal static IHttpMessageParser Moq
        {
            // Static, so a value set here applies to every factory constructed afterwards until it
            // is set back to null.
            get; set;
        }

        private readonly IHttpMessageParser _moq;
        /// <summary>
        /// Initializes an instance of the <see cref="HttpMessageParserFactory"/>.
        /// </summary>
        public HttpMessageParserFactory()
        {
            // The mock is captured once at construction; changing Moq later does not affect this
            // instance.
            _moq = Moq;
        }

        /// <summary>
        /// Creates the <see cref="IHttpMessageParser"/>.
        /// </summary>
        /// <returns>The instance of the <see cref="IHttpMessageParser"/>.</returns>
        public IHttpMessageParser Create()
        {
            // With no mock, each call returns a new HttpMessageParser.
            return _moq ?? new HttpMessageParser();
        }
    }
}
