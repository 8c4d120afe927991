using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;

namespace ObroRo.LpCr2.Communication.RFC7230
{
    /// <summary>
    /// Parses Hypertext Transfer Protocol Message (HTTP/1.1) from a stream.
    /// </summary>
    /// <remarks>
    /// Stream must contain whole message at one time.
    /// Each time parser is invoked it uses a stream from a current position.
    /// Parser doesn't rewind a stream to its beginning.
    /// </remarks>
    internal sealed class HttpMessageParser : IHttpMessageParser
    {
        /// <summary>
        /// Length limit passed to every ReadLine call: the start line, each header line and each
        /// trailer line.
        /// </summary>
        private const int MaxLineLength = 8000;

        /// <summary>
        /// Parses HTTP request message.
        /// </summary>
        /// <param name="stream">stream from which the function parses a message.</param>
        /// <returns>Instance of HttpMessage; reference is never null.</returns>
        /// <exception cref="T:HttpMessageParserException.  Has Error property with following values of <see cref="HttpMessageParserError"/> enumeration.">
        /// </exception>
        public HttpMessage ParseRequest(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            // A new wrapper is made per call and reading starts at the stream's current position.
            // Several messages on one stream must therefore be parsed in order.
            var octetStreamWrapper = new OctetStreamWrapper(stream);

            var requestLine = ParseRequestLine(octetStreamWrapper);

            var message = ParseMessage(octetStreamWrapper, requestLine);

            return message;
        }

        /// <summary>
        /// Parses HTTP response message.
        /// </summary>
        /// <param name="stream">stream from which the function parses a message.</param>
        /// <returns>Instance of HttpMessage; reference is never null.</returns>
        /// <exception cref="T:HttpMessageParserException.  Has Error property with following values of <see cref="HttpMessageParserError"/> enumeration.">
        /// </exception>
        public HttpMessage ParseResponse(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            var octetStreamWrapper = new OctetStreamWrapper(stream);

            var statusLine = ParseStatusLine(octetStreamWrapper);

            var message = ParseMessage(octetStreamWrapper, statusLine);

            return message;
        }

        /// <summary>
        /// Parses HTTP message.
        /// </summary>
        /// <param name="stream">Octet stream wrapper for faster reading from .NET Stream.</param>
        /// <param name="startLine">Start line of a message.</param>
        /// <returns>Instance of HttpMessage; reference is never null.</returns>
        /// <exception cref="T:HttpMessageParserException.  Has Error property with following values of <see cref="HttpMessageParserError"/> enumeration.">
        /// </exception>
        private static HttpMessage ParseMessage(OctetStreamWrapper stream, StartLine startLine)
        {
            // ParseHeaderFields is lazy and only reads when enumerated.
            // CombineMultipleHeaderFields enumerates it here, so all header lines are consumed
            // before any body bytes are read.
            var rawHeaders = ParseHeaderFields(stream);
            var headers = CombineMultipleHeaderFields(rawHeaders);

            byte[] body = null;
            if (IsMessageBodyExpected(startLine, headers))
            {
                body = ParseBody(stream, headers);
            }

            // The header list is built only after ParseBody, so a Content-Length added by chunked
            // decoding appears in the message. There is one entry per distinct name, with repeats
            // already merged.
            var message = new HttpMessage
                {
                    StartLine = startLine,
                    Headers = new List<HeaderField>(headers.Values),
                    Body = body
                };

            return message;
        }

        /// <summary>
        /// Parse status line of a message.
        /// </summary>
        /// <param name="stream">Octet stream wrapper for faster reading from .NET Stream.</param>
        /// <returns>Instance of StatusLine; reference is never null.</returns>
        /// <exception cref="T:HttpMessageParserException.  Has Error property with following values of <see cref="HttpMessageParserError"/> enumeration.">
        /// </exception>
        private static StatusLine ParseStatusLine(OctetStreamWrapper stream)
        {
            // Unlike ParseRequestLine, this does not skip any empty lines before the status line.
            var rawLine = stream.ReadLine(MaxLineLength);
            return StatusLine.Parse(rawLine);
        }

        /// <summary>
        /// Parse request line of a message.
        /// </summary>
        /// <remarks>
        /// RFC: In the interest of robustness, a server that is expecting to receive and parse a
        /// request-line SHOULD ignore at least one empty line (CRLF)
        /// received prior to the request-line.
        /// </remarks>
        /// <param name="stream">Octet stream wrapper for faster reading from .NET Stream.</param>
        /// <returns>Instance of RequestLine; reference is never null.</returns>
        /// <exception cref="T:HttpMessageParserException.  Has Error property with following values of <see cref="HttpMessageParserError"/> enumeration.">
        /// </exception>
        private static RequestLine ParseRequestLine(OctetStreamWrapper stream)
        {
            // Every empty line before the request line is skipped, not just one. The first
            // non-empty line is taken as the request line.
            string rawLine = null;
            while (string.IsNullOrEmpty(rawLine))
            {
                rawLine = stream.ReadLine(MaxLineLength);
            }
            
            return RequestLine.Parse(rawLine);
        }

        /// <summary>
        /// Parse header fields.
        /// </summary>
        /// <param name="stream">Octet stream wrapper for faster reading from .NET Stream.</param>
        /// <returns>Collection of non-null instances of HeaderField.</returns>
        /// <exception cref="T:HttpMessageParserException.  Has Error property with following values of <see cref="HttpMessageParserError"/> enumeration.">
        /// </exception>
        private static IEnumerable<HeaderField> ParseHeaderFields(OctetStreamWrapper stream)
        {
            // Lines are read only as the caller enumerates. An empty or null line ends the
            // section, which consumes the blank line between the headers and the body.
            while (true)
            {
                var rawLine = stream.ReadLine(MaxLineLength);
                if (string.IsNullOrEmpty(rawLine))
                {
                    break;
                }
                yield return HeaderField.ParseRawHeader(rawLine);
            }
        }

        /// <summary>
        /// Combines values of multiple equal header fields 
        /// into single header field with all values.
        /// </summary>
        /// <param name="rawHeaders">A source collection of header fields.</param>
        /// <returns>
        /// Dictionary of header fields keyed by header's FieldName. Never return null.
        /// Header name is compared in case insensitive manner.
        /// </returns>
        private static IDictionary<string, HeaderField> CombineMultipleHeaderFields(IEnumerable<HeaderField> rawHeaders)
        {
            var headers = new Dictionary<string, HeaderField>(StringComparer.OrdinalIgnoreCase);
            foreach (var rawHeader in rawHeaders)
            {
                // The copy is what gets stored or merged into, so appending later values never
                // changes the parsed header objects. For example, "Accept: a" followed by "accept:
                // b" gives one entry keyed "Accept" with the values a and b.
                var header = rawHeader.MakeCopy();
                if (headers.ContainsKey(header.FieldName))
                {
                    headers[header.FieldName].AddRange(header.FieldValues);
                }
                else
                {
                    headers.Add(header.FieldName, header);
                }
            }
            return headers;
        }

        /// <summary>
        /// Determines whether message body is expected.
        /// </summary>
        /// <param name="startLine">Start line of a message (either request or status).</param>
        /// <param name="headers">Header fields of a message.</param>
        /// <returns><c>true</c> if message body is expected; <c>false</c> otherwise.</returns>
        /// <exception cref="T:HttpMessageParserException">
        /// HttpMessageParserError.UnknownHttpMessageType if <paramref name="startLine"/>
        /// is reference to an instance of a type different from RequestLine or StatusLine.
        /// </exception>
        private static bool IsMessageBodyExpected(StartLine startLine, IDictionary<string, HeaderField> headers)
        {
            // A request has a body only when Content-Length or Transfer-Encoding is present.
            // Without either, nothing after the headers is read.
            if (startLine is RequestLine)
            {
                return headers.ContainsKey("Content-Length") || headers.ContainsKey("Transfer-Encoding");
            }

            if (startLine is StatusLine)
            {
                var statusLine = ((StatusLine) startLine);
                // Any response with a 1xx (Informational), 204 (No Content), or 304 (Not Modified) 
                // status code is always terminated by the first empty line after the header fields,
                // regardless of the header fields present in the message, and thus cannot contain a message body.
                if ((100 <= (int) statusLine.StatusCode) && ((int) statusLine.StatusCode < 200) ||
                    (statusLine.StatusCode == HttpStatusCode.NoContent) ||
                    (statusLine.StatusCode == HttpStatusCode.NotModified))
                {
                    return false;
                }
                return true;
            }

            // Application error.
            throw HttpMessageParserExceptionHelper.CreateUnknownHttpMessageTypeException();
        }

        /// <summary>
        /// Parses message body.
        /// </summary>
        /// <remarks>
        /// The rules for when a message body is allowed in a message differ for requests and responses.
        /// Specifically: a server MAY reject a request that contains a 
        /// message body but not a Content-Length; a server MUST read the 
        /// entire received message body if it intends to reuse the 
        /// connection for further requests.
        /// </remarks>
        /// <param name="stream">Octet stream wrapper for faster reading from .NET Stream.</param>
        /// <param name="headers">Header fields of a message.</param>
        /// <returns>Message body.</returns>
        /// <exception cref="T:HttpMessageParserException.  Has Error property with following values of <see cref="HttpMessageParserError"/> enumeration.">
        /// * Receives a transfer-coding other than "chunked" as last
        /// (rightmost) encoding;
        /// * Receives a message with invalid Content-Length header field:
        ///   * multiple values (comma separated list)
        ///   * empty value
        ///   * non-empty value not a decimal number
        ///   * negative value
        /// </exception>
        private static byte[] ParseBody(OctetStreamWrapper stream, IDictionary<string, HeaderField> headers)
        {
            byte[] body = null;

            // Transfer-Encoding is tested first, so it wins when both headers are present and
            // Content-Length is not used for reading.
            if (headers.ContainsKey("Transfer-Encoding"))
            {
                // Codings are compared to "chunked" by ordinal, case-sensitive comparison. Values
                // gzip then chunked pass; chunked then gzip, or "Chunked", throw.
                var transferEncoding = headers["Transfer-Encoding"].ParseFieldValueComponents();

                // RFC: All HTTP/1.1 applications MUST be able to 
                // receive and decode the "chunked" transfer-coding.
                var chunkedExpected =
                    transferEncoding.FieldValues.Any(v => string.Equals(v, "chunked", StringComparison.Ordinal));

                // RFC: [If any transfer-coding other than "chunked" is applied to a request payload body,]
                // The server MUST either reject the request with a 400 (Bad Request)
                // status code or close the connection.
                if (!chunkedExpected ||
                    !string.Equals(transferEncoding.FieldValues.Last(), "chunked", StringComparison.Ordinal))
                {
                    throw HttpMessageParserExceptionHelper.CreateMessageBodyChunkedTransferCodingException();
                }

                // RFC: If a message is received with both a Transfer-Encoding and a
                // Content-Length header field, the Transfer-Encoding
                // overrides the Content-Length.
                if (chunkedExpected)
                {
                    // The body is decoded before Content-Length is rewritten, because the new
                    // length comes from the decoded bytes.
                    body = DecodeChunkedTransferBody(stream);
                    // The decoded length is saved into Content-Length,
                    // so the message can be treated as if it had originally been received with that header field.
                    // If the message already contains a Content-Length header field,
                    // it is updated with the corresponding decoded length. 
                    transferEncoding.RemoveFieldValues("chunked");
                    // For example, chunks of 5 and 3 bytes give an 8-byte body. Content-Length
                    // then holds the single value "8", and any earlier values are cleared.
                    HeaderField contentLength;
                    headers.TryGetValue("Content-Length", out contentLength);
                    contentLength = contentLength ?? new HeaderField("Content-Length");
                    contentLength.ClearFieldValues();
                    var length = body.Length.ToString(CultureInfo.InvariantCulture);
                    contentLength.Add(length);
                    // The indexer adds the header when it was absent, so the caller's dictionary
                    // is changed in place.
                    headers["Content-Length"] = contentLength;
                }
            }
            else if (headers.ContainsKey("Content-Length"))
            {
                var contentLength = headers["Content-Length"].ParseFieldValueComponents();

                // Content-Length = 1*DIGIT
                if (contentLength.FieldValues.Count() > 1)
                {
                    // Multiple Content-Length values, either sent as a list or as a repeated header field,
                    // are treated as an error.
                    throw HttpMessageParserExceptionHelper.CreateMessageBodyContentLengthValueException();
                }
                string value = contentLength.FieldValues.FirstOrDefault();
                if (string.IsNullOrEmpty(value))
                {
                    // Empty value is invalid.
                    throw HttpMessageParserExceptionHelper.CreateMessageBodyContentLengthValueException();
                }
                int length;
                // Values above int.MaxValue (2147483647) fail TryParse and raise the same error as
                // non-numeric text.
                if (!int.TryParse(value, out length))
                {
                    // RFC: Content-Length = 1*DIGIT -> non-numeric characters are errors.
                    throw HttpMessageParserExceptionHelper.CreateMessageBodyContentLengthValueException();                    
                }
                else if (length < 0)
                {
                    // RFC: Content-Length = 1*DIGIT -> negative numbers are errors.
                    throw HttpMessageParserExceptionHelper.CreateMessageBodyContentLengthValueException();
                }

                // Reads exactly length bytes; a length of 0 gives an empty body.
                body = stream.ReadArray(length);
            }

            // A response that has neither header gets an empty body here. Nothing is read to the
            // end of the stream.
            body = body ?? new byte[0];
            return body;
        }

        /// <summary>
        /// Parses chunked transfer body.
        /// </summary>
        /// <remarks>
        /// RFC: A recipient MUST be able to parse and decode the chunked 
        /// transfer coding.
        /// Once the chunked body is decoded using the chunked
        /// transfer coding, its length is known and a recipient MAY
        /// replace the "chunked" transfer coding with its decoded length in
        /// the content-length header field
        /// Trailer fields are read and discarded.
        /// </remarks>
        /// <param name="stream">Octet stream wrapper for faster reading from .NET Stream.</param>
        /// <returns>Chunked transfer body.</returns>
        /// <exception cref="T:HttpMessageParserException">
        /// May wrap an exception that is thrown by parsing individual transfer chunks.
        /// </exception>
        private static byte[] DecodeChunkedTransferBody(OctetStreamWrapper stream)
        {
            // Each chunk reallocates the array and copies the earlier bytes after them. The final
            // length is the sum of the chunk sizes.
            var chunkedBody = new byte[0];

            // A chunk of size 0 is the last chunk and ends the loop; nothing from it is appended.
            for (var chunk = TransferChunk.Parse(stream); chunk.Size > 0; chunk = TransferChunk.Parse(stream))
            {
                var pos = chunkedBody.Length;
                Array.Resize(ref chunkedBody, chunkedBody.Length + chunk.Size);
                Array.Copy(chunk.Data, 0, chunkedBody, pos, chunk.Size);
            }

            // ToList forces the lazy enumeration, so trailer lines up to the empty line are
            // consumed and dropped. This leaves the stream positioned after the whole message.
            ParseHeaderFields(stream).ToList();
            
            return chunkedBody;
        }
    }
}
