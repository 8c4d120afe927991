namespace ObroRo.LpCr2.Communication.Service
{
    /// <summary>
    /// Provides communication service session run.
    /// </summary>
    internal interface IHttpHandler
    {
        /// <summary>
        /// Processes an HTTP request.
        /// </summary>
        /// <param name="context">
        /// The HTTP context.
        /// </param>
        void ProcessRequest(HttpContext context);
    }
}
