using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace ObroRo.LpCr2.Communication.RFC7230
{
    /// <summary>
    /// Provides ability to read HTTP stream data using octet decoding.
    /// </summary>
    /// <seealso href="http://tools.ietf.org/html/rfc7230#section-1.2.2">Octet Decoding.</seealso>
    internal sealed class OctetStreamWrapper
    {
        #region internal constants

        /// <summary>
        /// Represents the end of the stream.
        /// </summary>
        private const int EndOfStream = -1;

        #endregion

        #region internal fields

        /// <summary>
        /// The stream is not owned and never disposed here, so its lifetime belongs to the caller.
        /// </summary>
        private readonly Stream _stream;

        #endregion

        #region public constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="OctetStreamWrapper"/>.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="stream"/> is <see langword="null"/>.</exception>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "It's not an owner.")]
        public OctetStreamWrapper(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            // Only readability is required. The stream need not be seekable, since it is consumed
            // strictly forward.
            if (!stream.CanRead)
                throw HttpMessageParserExceptionHelper.CreateStreamDoesNotSupportReadingException();

            _stream = stream;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets the current position of the stream.
        /// </summary>
        public uint Position { get; private set; }

        #endregion

        #region public methods

        /// <summary>
        /// Reads the line data with CR LF tokens at the end using UTF8 encoding. CR LF tokens shouldn't be include to the result data.
        /// </summary>
        /// <param name="maxLength">
        /// Max length of the expected data. The parameter should be &lt;= 0, if length is unknown.
        /// </param>
        /// <returns>The line data.</returns>
        public string ReadLine(int maxLength)
        {
            // Reads up to CRLF and returns the line without it. A CR not followed by LF, or the
            // end of the stream before CRLF, throws. A lone LF does not end the line and is
            // decoded like any other octet.
            var builder = StringBuilderFactory.Create();
            var octet = new Octet();
            do
            {   // read and decode all octets, one by one
                int readData = ReadByte();
                // if the octet is CR, the line should end with CR LF
                if (readData == '\r')
                {   // next octet should be LF
                    readData = ReadByte();
                    if (readData == '\n')
                        return builder.ToString();

                    throw HttpMessageParserExceptionHelper.CreateMessageSyntaxException(Position);                    
                }
                if (readData == EndOfStream)
                    throw HttpMessageParserExceptionHelper.CreateMessageSyntaxException(Position);
                
                // append octet-decoded symbol into a resulted data 
                var symbol = octet.Decode(((byte)readData));
                builder.Append(symbol);
            }
            while (maxLength <= 0 || builder.Length <= maxLength);
            
            // Reached only when maxLength is positive and the line grew past it: with maxLength 2,
            // two characters pass and the third throws.
            throw HttpMessageParserExceptionHelper.CreateMaxLengthExceededException();
        }

        /// <summary>
        /// Reads the byte array of the exact length.
        /// </summary>
        /// <param name="size">Size of the reading data.</param>
        /// <returns>Byte array.</returns>
        /// <exception cref="HttpMessageParserException">The stream reading is not implemented according to the content format.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if <paramref name="size"/> is negative.</exception>
        public byte[] ReadArray(int size)
        {
            if (size < 0)
                throw new ArgumentOutOfRangeException("size");

            const int BUFFER_SIZE = 4096;
            // The buffer holds at most 4096 octets, so a size of 10000 is read in at least three
            // passes. A size of 0 gives an empty buffer, skips the loop and returns an empty
            // array.
            var buffer = new byte[Math.Min(size, BUFFER_SIZE)];

            // the data is collected as it arrives, so memory grows only with the octets actually read
            using (var result = new MemoryStream(buffer.Length))
            {
                var remaining = size;
                while (remaining > 0)
                {
                    // Read may return fewer octets than asked, so the loop keeps going until
                    // exactly size octets have arrived.
                    var read = _stream.Read(buffer, 0, Math.Min(remaining, buffer.Length));
                    // Zero means the stream ended before size octets were read.
                    if (read <= 0)
                        throw HttpMessageParserExceptionHelper.CreateMessageSyntaxException(Position);

                    Position += (uint) read;
                    result.Write(buffer, 0, read);
                    remaining -= read;
                }

                return result.ToArray();
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Reads a byte from the stream.
        /// </summary>
        /// <returns>The unsigned byte cast to an <see cref="Int32"/>, or -1 if at the end of the stream.</returns>
        private int ReadByte()
        {
            // Position advances only for a real octet, so error positions count the octets
            // consumed, including the offending one.
            var code = _stream.ReadByte();
            if(code != EndOfStream)
                Position += 1;
            return code;
        }        

        #endregion
    }
}
