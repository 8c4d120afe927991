using System.IO;

namespace ObroRo.LpCr2.Communication.RFC7230
{
    /// <summary>
    /// This interface provides operations to parse source streams.
    /// </summary>
    internal interface IHttpMessageParser
    {
        /// <summary>
        /// Requests and responses differ in start line: request-line versus status-line.
        /// </summary>
        HttpMessage ParseRequest(Stream stream);

        HttpMessage ParseResponse(Stream stream);
    }
}
