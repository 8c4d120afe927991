using System;
using ObroRo.Interop.CaseAndDeviceFile;

namespace ECGFilterManager.Wrappers
{
    #region LeadWaveformWrapper

    /// <summary>
    /// Writing the filter's output into the filtered report's waveform.
    /// </summary>
    internal partial class LeadWaveformWrapper
    {
        /// <summary>
        /// Size of the blocks copied from the source stream.
        /// </summary>
        private const int CopyBlockSize = 65536;

        /// <summary>
        /// Each segment is written at its stream position: the filter's buffer where it put one,
        /// otherwise the source samples of that segment.
        /// </summary>
        private void CopySegments()
        {
            var sourceStream = (IStream)_sourceWaveform.Stream();
            var destStream = (IStream)_destWaveform.Stream();

            foreach (WaveformSegmentWrapper waveformSegment in _waveformSegments)
            {
                waveformSegment.WriteTo(destStream, sourceStream);
            }
        }

        /// <summary>
        /// The whole source stream is copied unchanged, from its start.
        /// </summary>
        private void CopyWholeStream()
        {
            var sourceStream = (IStream)_sourceWaveform.Stream();
            var destStream = (IStream)_destWaveform.Stream();

            Seek(sourceStream, 0);
            Seek(destStream, 0);
            CopyBytes(sourceStream, destStream, _sourceWaveform.StreamLength);
        }

        internal static void Seek(IStream stream, long position)
        {
            _LARGE_INTEGER streamPos;
            streamPos.QuadPart = position;
            _ULARGE_INTEGER newPosition = new _ULARGE_INTEGER();
            stream.RemoteSeek(streamPos, 0, ref newPosition);
        }

        /// <summary>
        /// Copies up to length bytes from the current position of the source to the current
        /// position of the destination; a source that ends earlier ends the copy.
        /// </summary>
        internal static void CopyBytes(IStream sourceStream, IStream destStream, long length)
        {
            var block = new byte[CopyBlockSize];
            while (length > 0)
            {
                uint bytesRead = 0;
                sourceStream.RemoteRead(ref block[0], (uint)Math.Min(length, block.Length), ref bytesRead);
                if (bytesRead == 0)
                {
                    break;
                }

                uint bytesWritten = 0;
                destStream.RemoteWrite(ref block[0], bytesRead, ref bytesWritten);
                length -= bytesRead;
            }
        }
    }

    #endregion

    #region WaveformSegmentWrapper

    internal partial class WaveformSegmentWrapper
    {
        /// <summary>
        /// Writes the segment at its stream position in the destination: the buffer the filter
        /// put, as little-endian 16-bit samples, or else the segment's bytes from the source.
        /// </summary>
        internal void WriteTo(IStream destStream, IStream sourceStream)
        {
            SetStartStreamPosition(destStream);
            if (_buffer != null)
            {
                var bytes = new byte[_buffer.Length * sizeof(short)];
                for (int i = 0; i < _buffer.Length; i++)
                {
                    bytes[2 * i] = (byte)(_buffer[i] & 0xFF);
                    bytes[2 * i + 1] = (byte)((_buffer[i] >> 8) & 0xFF);
                }

                if (bytes.Length > 0)
                {
                    uint bytesWritten = 0;
                    destStream.RemoteWrite(ref bytes[0], (uint)bytes.Length, ref bytesWritten);
                }
            }
            else
            {
                SetStartStreamPosition(sourceStream);
                LeadWaveformWrapper.CopyBytes(sourceStream, destStream, _segment.LengthInBytes);
            }
        }
    }

    #endregion
}
