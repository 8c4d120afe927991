using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace ObroRo.LpCr2.Communication.RFC7230
{
    /// <summary>
    /// Writes HTTP response messages (RFC 7230) into a stream: the status line, the header fields,
    /// an empty line and the body, using UTF8 encoding.
    /// </summary>
    internal sealed class HttpStreamWriter
    {
        private const string CrLf = "\r\n";

        /// <summary>
        /// The stream is not owned and never disposed here.
        /// </summary>
        private readonly Stream _stream;

        /// <exception cref="ArgumentNullException">Thrown if <paramref name="stream"/> is <see langword="null"/>.</exception>
        /// <exception cref="HttpMessageParserException">Thrown if <paramref name="stream"/> cannot be written.</exception>
        public HttpStreamWriter(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            if (!stream.CanWrite)
                throw HttpMessageParserExceptionHelper.CreateStreamDoesNotSupportWritingException();

            _stream = stream;
        }

        /// <summary>
        /// Writes the message. A message without a Content-Length header field gets one with the
        /// length of its body, so the receiver knows where the message ends.
        /// </summary>
        public void Write(HttpMessage message)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            var body = message.Body ?? new byte[0];
            var builder = StringBuilderFactory.Create();
            builder.Append(GetStatusLine(message.StartLine)).Append(CrLf);
            foreach (var header in message.Headers)
            {
                builder.Append(header.FieldName).Append(": ").Append(string.Join(", ", header.FieldValues)).Append(CrLf);
            }
            if (!message.Headers.Any(h => string.Equals(h.FieldName, HeaderField.ContentLength, StringComparison.OrdinalIgnoreCase)))
            {
                builder.Append(HeaderField.ContentLength).Append(": ").Append(body.Length.ToString(CultureInfo.InvariantCulture)).Append(CrLf);
            }
            builder.Append(CrLf);

            var head = Encoding.UTF8.GetBytes(builder.ToString());
            _stream.Write(head, 0, head.Length);
            _stream.Write(body, 0, body.Length);
            _stream.Flush();
        }

        /// <summary>
        /// status-line = HTTP-version SP status-code SP reason-phrase
        /// </summary>
        private static string GetStatusLine(StartLine startLine)
        {
            var statusLine = startLine as StatusLine;
            if (statusLine == null)
                throw HttpMessageParserExceptionHelper.CreateUnknownHttpMessageTypeException();

            return StartLine.GetProtocolVersion(statusLine.ProtocolVersion) + " " +
                   ((int)statusLine.StatusCode).ToString("D3", CultureInfo.InvariantCulture) + " " +
                   statusLine.ReasonPhrase;
        }
    }
}
