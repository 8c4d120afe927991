using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace ObroRo.LpCr2.Communication.RFC7230
{
    /// <summary>
    /// <see href="http://tools.ietf.org/html/rfc7230#section-3.1">Start Lines Section (3.1)</see>
    /// </summary>
    internal abstract class StartLine
    {
        #region remarks
        //  3.1.  Start Line
        //
        //  An HTTP message can either be a request from client to server or a
        //  response from server to client.Syntactically, the two types of
        //  message differ only in the start-line, which is either a request-line
        //  (for requests) or a status-line (for responses), and in the algorithm
        //  for determining the length of the message body(Section 3.3).
        //
        //  In theory, a client could receive requests and a server could receive
        //  responses, distinguishing them by their different start-line formats,
        //  but in practice servers are implemented to only expect a request(a
        //  response is interpreted as an unknown or invalid request method) and
        //  clients are implemented to only expect a response.

        //  An HTTP-version number consists of two decimal digits separated by a
        //  "."(period or decimal point).The first digit(major version number)
        //  indicates the HTTP messaging syntax, whereas the second digit (minor
        //  version number) indicates the highest minor version within that major
        //  version to which the sender is conformant and able to understand for
        //  future communication.The minor version advertises the sender's
        //  communication capabilities even when the sender is only using a
        //  backwards-compatible subset of the protocol, thereby letting the
        //  recipient know that more advanced features can be used in response
        //  (if any).  If a message is received with a major version number that
        //  the recipient does not support, that recipient MUST send an error
        //  response informing the sender of the incompatible HTTP-version.
        //  When an HTTP/1.1 message is sent to an HTTP/1.0 recipient (or a
        //  recipient whose version is unknown), the HTTP/1.1 message is
        //  constructed such that it can be interpreted as a valid HTTP/1.0
        //  message if all of the newer features are ignored.  This specification
        //  places recipient-version requirements on some new features so that a
        //  conformant sender will only use compatible features until it has
        //  determined, through configuration or the receipt of an HTTP/1.1
        //  response, that the recipient supports HTTP/1.1.
        #endregion

        #region HTTP-version constants

        /// <summary>
        /// Represents the HTTP version 1.0.
        /// </summary>
        public const string HttpVersion10 = "HTTP/1.0";
        /// <summary>
        /// Represents the HTTP version 1.1.
        /// </summary>
        public const string HttpVersion11 = "HTTP/1.1";

        #endregion

        #region public methods

        /// <summary>
        /// Checks the HTTP version to be supported.
        /// </summary>
        /// <param name="candidateHttpVersion">The HTTP version to check.</param>
        /// <returns>
        /// true if the HTTP version is supported; otherwise, false.
        /// </returns>
        protected static bool IsSupportedHttpVersion(string candidateHttpVersion)
        {
            // Comparison is ordinal and case-sensitive, so only the exact tokens "HTTP/1.0" and
            // "HTTP/1.1" pass; "http/1.1" or "HTTP/2.0" return false.
            return String.Equals(StartLine.HttpVersion10, candidateHttpVersion, StringComparison.Ordinal)
                || String.Equals(StartLine.HttpVersion11, candidateHttpVersion, StringComparison.Ordinal);
        }

        /// <summary>
        /// Parses the specified HTTP version string.
        /// </summary>
        /// <param name="version">The protocol version.</param>
        /// <returns>The <see cref="HttpVersion"/> representation of the HTTP version.</returns>
        /// <exception cref="HttpMessageParserException">Thrown if the <paramref name="version"/> is not a recognized protocol version.</exception>
        protected static Version ParseProtocolVersion(string version)
        {
            // Accepts exactly the same two tokens as IsSupportedHttpVersion, so a token that
            // passed that check never throws here.
            if (String.Equals(StartLine.HttpVersion10, version, StringComparison.Ordinal))
                return HttpVersion.Version10;
            if (String.Equals(StartLine.HttpVersion11, version, StringComparison.Ordinal))
                return HttpVersion.Version11;

            throw HttpMessageParserExceptionHelper.CreateUnknownHttpVersionException();
        }
        
        /// <summary>
        /// Returns a string representation of HTTP version <see cref="Version"/>.
        /// </summary>
        /// <param name="version">The HTTP version.</param>
        /// <returns>The HTTP-version token.</returns>
        public static string GetProtocolVersion(Version version)
        {
            // System.Version overloads == to compare components, so any Version equal to 1.0 or
            // 1.1 maps to its token. A Version built as 1.1.0 has a build part and therefore
            // matches neither constant.
            if (version == HttpVersion.Version10)
                return StartLine.HttpVersion10;
            if (version == HttpVersion.Version11)
                return StartLine.HttpVersion11;

            // A null version, or any version other than 1.0 and 1.1, has no token and throws.
            throw HttpMessageParserExceptionHelper.CreateUnknownHttpVersionException();
        }        

        #endregion
    }

    /// <summary>
    /// Represents an HTTP message: the start line, the header fields and the body.
    /// </summary>
    internal sealed class HttpMessage
    {
        /// <summary>
        /// Gets or sets the start line (a request line or a status line).
        /// </summary>
        public StartLine StartLine { get; set; }

        /// <summary>
        /// Gets or sets the header fields.
        /// </summary>
        public IList<HeaderField> Headers { get; set; }

        /// <summary>
        /// Gets or sets the message body.
        /// </summary>
        public byte[] Body { get; set; }
    }
    
    /// <summary>
    /// <see href="http://tools.ietf.org/html/rfc7230#section-4.1">Chunked Transfer Coding Section (4.1)</see>
    /// </summary>
    /// <example>Encoding data stream. Example:
    ///                         Chunked-Body   = *chunk
    ///                                           last-chunk
    ///                                           [ chunked-trailer ]
    ///                             For example, the message body (i.e., chunked-body) and length for this mail message would be,
    ///       D\r\n                            (Chunk Size 13)
    ///       Hello, world!\r\n                (Chunk Data)
    ///       4\r\n                            (Chunk Size 4)
    ///       inny\r\n                         (Chunk Data)
    ///       A;asdf=qwer\r\n                  (Chunk Size 10 and chunk-ext "asdf=qwer")
    ///       sksksksksk\r\n                   (Chunk Data)
    ///       0\r\n                            (Last Chunk)
    ///       \r\n                             (Chunked Body trailer)
    ///      The length will be 13+4+10=27.
    /// </example>
    internal sealed class TransferChunk
    {
        /// <summary>
        /// ReadLine treats a maximum of zero or less as unlimited, so the chunk-size line is read
        /// without a length cap.
        /// </summary>
        private const int UnknownLength = -1;

        /// <summary>
        /// Size of the chunk subsequent data.
        /// </summary>
        public int Size { get; private set; }

        /// <summary>
        /// Chunk extensions.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> Extensions
        {
            // Returns the list built in Parse. Names keep their order and duplicates, and a name
            // given without '=' has a null value.
            get { return _extensions; }
        }

        /// <summary>
        /// Chunk data.
        /// </summary>
        public byte[] Data { get; private set; }

        #region public methods

        /// <summary>
        /// Parses the stream and returns <see cref="TransferChunk"/>.
        /// </summary>
        /// <param name="stream">The stream to read.</param>
        /// <returns>The chunk token.</returns>
        /// <exception cref="HttpMessageParserException">The message is not well formed.</exception>
        public static TransferChunk Parse(OctetStreamWrapper stream)
        {
            if (stream == null) throw new ArgumentNullException("stream");

            // The line is read up to CRLF, which is stripped; for "A;asdf=qwer\r\n" the builder
            // holds "A;asdf=qwer".
            var rawLine = stream.ReadLine(UnknownLength);
            var builder = StringBuilderFactory.Create(rawLine);
            // Removes the leading hex digits from the builder and leaves only the extension part.
            // For "A;asdf=qwer" the size is "A" and ";asdf=qwer" stays in the builder.
            var size = TransferChunk.ExtractChunkSize(builder);
            // ExtractChunkExtensions is a lazy iterator, so nothing is parsed until the list is
            // built below. As a result, a bad chunk size is reported before any extension error.
            var extensionList = TransferChunk.ExtractChunkExtensions(builder);

            int chunkSize;
            // AllowHexSpecifier maps up to eight hex digits onto the 32-bit pattern. So "7FFFFFFF"
            // is 2147483647, while "80000000" through "FFFFFFFF" come out negative and are
            // rejected; a value needing more than eight hex digits fails TryParse.
            if (!int.TryParse(size, System.Globalization.NumberStyles.AllowHexSpecifier, System.Globalization.CultureInfo.InvariantCulture, out chunkSize) || chunkSize < 0)
                throw HttpMessageParserExceptionHelper.CreateTransferChunkSizeException();

            // Data starts as an empty array, so a zero-size (last) chunk returns empty data rather
            // than null.
            var chunk = new TransferChunk
            {
                Size = chunkSize,
                _extensions = new List<KeyValuePair<string, string>>(extensionList),
                Data = new byte[0]
            };

            // For a zero-size chunk nothing after its line is read, so any trailer fields and the
            // closing empty line are left in the stream.
            if (chunk.Size > 0)
            {
                // Reads exactly Size octets; a stream that ends sooner throws a syntax exception.
                chunk.Data = stream.ReadArray(chunk.Size);

                // The data must be followed directly by CRLF, which reads as an empty line. One or
                // two stray characters before CRLF give the ending-CRLF exception, and more than
                // two give the max-length exception.
                var line = stream.ReadLine(2);
                if (!String.IsNullOrEmpty(line))
                {
                    throw HttpMessageParserExceptionHelper.CreateTransferChunkEndingCrLfException();
                }
            }

            return chunk;
        }

        #region Implementation

        private List<KeyValuePair<string,string>> _extensions = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// Removes and returns the leading run of hex digits; for "1a3;x" it returns "1a3" and
        /// leaves ";x". The digits are not converted here, so range and sign are checked by the
        /// caller.
        /// </summary>
        private static string ExtractChunkSize(StringBuilder chunkHeader)
        {
            // An empty size line (a bare CRLF) has no chunk-size and throws.
            if(chunkHeader.Length == 0)
                throw HttpMessageParserExceptionHelper.CreateTransferChunkSizeException();

            var builder = StringBuilderFactory.Create();
            // Consumes characters from the front of the shared builder, so the extension parser
            // sees only what follows the digits.
            while (chunkHeader.Length > 0)
            {
                var current = chunkHeader[0];

                // if the symbol is not a hex digit - stop parsing the integer-size
                if(!AugmentedBackusNaurForm.IsHexDigit(current))
                    break;

                builder.Append(current);
                // remove the parsed char
                chunkHeader.Remove(0, 1);
            }

            // integer-size must have at least hex digit
            if(builder.Length == 0)
                throw HttpMessageParserExceptionHelper.CreateTransferChunkSizeException();

            return builder.ToString();
        }

        /// <summary>
        /// Yields one extension per ';' segment until the builder is empty. The size must already
        /// have been removed from the builder, otherwise the first character fails the ';' check.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, string>> ExtractChunkExtensions(StringBuilder chunkHeader)
        {
            // Each pass consumes one extension. The loop ends only when the header is fully
            // consumed, so any leftover character must start a new extension or throw.
            while (chunkHeader.Length > 0)
            {
                var extension = ExtractChunkExtension(chunkHeader);
                yield return extension;
            }
        }

        /// <summary>
        /// Parses one ';' name [ '=' ( token / quoted-string ) ] from the front of the builder and
        /// removes it. Whitespace is not skipped, so a space before ';' throws.
        /// </summary>
        private static KeyValuePair<string, string> ExtractChunkExtension(StringBuilder chunkHeader)
        {
            #region http://tools.ietf.org/html/rfc7230#appendix-B

            // Appendix B.  ABNF List Extension:  #rule
            // A #rule extension to the ABNF rules of[RFC5234] is used to improve
            // readability in the definitions of some header field values.

            // A construct "#" is defined, similar to "*", for defining comma-
            // delimited lists of elements. I.e., the following are equivalent:
            //
            // 1#element => element * ( "," element )

            // 2#4element => 1#4element => element [ "," element ] [ "," element ] [ "," element ]
            //
            // If no elements are present, then the entire construct is equivalent to "empty", i.e., it matches the empty string.

            #endregion
            
            const char EXTENSIONS_SEPARATOR = ';';
            const char EXTENSION_VALUE_SEPARATOR = '=';

            // check that ';' character is the first character of the extension
            if (chunkHeader.Length == 0 || chunkHeader[0] != EXTENSIONS_SEPARATOR)
                throw HttpMessageParserExceptionHelper.CreateTransferChunkExtensionSemicolonSyntaxException();

            // remove from the chunk header the ';' separator char
            chunkHeader.Remove(0, 1);

            // A name with no value is recorded with a null value.
            const string EMPTY_VALUE = null;

            // parse the extension name
            var name = AugmentedBackusNaurFormExtensions.ExtractToken(chunkHeader, HttpMessageParserExceptionHelper.CreateTransferChunkExtensionNameException());
            // If anything is left after the name, it must begin with '='. A name without a value
            // is therefore accepted only as the last extension on the line.
            var value = EMPTY_VALUE;
            
            // in case the chunk header still has characters, the extension has a value
            if (chunkHeader.Length > 0)
            {
                // the value must be preceded by the '=' separator
                if (chunkHeader[0] != EXTENSION_VALUE_SEPARATOR)
                    throw HttpMessageParserExceptionHelper.CreateTransferChunkExtensionEqualSignSyntaxException();

                // remove from the chunk header the '=' separator char
                chunkHeader.Remove(0, 1);

                // the value is either a quoted string or a token
                value = chunkHeader[0] == '"'
                    ? AugmentedBackusNaurFormExtensions.ExtractQuotedString(chunkHeader, HttpMessageParserExceptionHelper.CreateTransferChunkExtensionQuotedStringException())
                    : AugmentedBackusNaurFormExtensions.ExtractToken(chunkHeader, HttpMessageParserExceptionHelper.CreateTransferChunkExtensionTokenException());
            }

            // Names are not checked for duplicates; a second pair with the same name is kept next
            // to the first.
            var extension = new KeyValuePair<string, string>(name, value);

            return extension;
        }

        #endregion
        
        #endregion
    }
}
