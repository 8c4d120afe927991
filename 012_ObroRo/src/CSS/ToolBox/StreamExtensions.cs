/*
 * Copies the whole of a seekable source stream into a destination stream and returns the number of
 * bytes copied.
 */
using System;
using System.IO;

namespace ObroRo.CSS.ToolBox
{
    public static class StreamExtensions
    {
        public static int CopyData(this Stream source, Stream destination)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            if (destination == null)
                throw new ArgumentNullException("destination");

            // A stream reporting neither read nor write access is treated as closed, which is how
            // disposed streams report themselves.
            if (!source.CanRead && !source.CanWrite)
                throw new ObjectDisposedException("source",
                                                  Resources.NonLocalizableStrings.StreamIsClosed);

            if (!destination.CanRead && !destination.CanWrite)
                throw new ObjectDisposedException("destination",
                                                  Resources.NonLocalizableStrings.StreamIsClosed);

            if (!source.CanRead)
                throw new NotSupportedException(Resources.NonLocalizableStrings.SourceStreamDoesNotSupportsRead);

            if (!source.CanSeek)
                throw new NotSupportedException(Resources.NonLocalizableStrings.SourceStreamDoesNotSupportsSeek);

            if (!destination.CanWrite)
                throw new NotSupportedException(Resources.NonLocalizableStrings.DestinationStreamDoesNotSupportsWrite);

            // Rewind source stream to beginning
            source.Seek(0, SeekOrigin.Begin);

            // Copying always starts at position 0 of the source whatever its current position,
            // while the destination is written from its own current position and is not flushed.
            var bytesCopied = 0;
            var buf = new byte[4096];

            int bytesRead;

            // A 10000-byte source is read as 4096, 4096 and 1808 bytes, then a 0-byte read ends
            // the loop and 10000 is returned.
            while ((bytesRead = source.Read(buf, 0, buf.Length)) != 0)
            {
                destination.Write(buf, 0, bytesRead);
                bytesCopied += bytesRead;
            }

            return bytesCopied;
        }
    }
}
