// Stands in for UsbPipe of Discovery.UsbCommunication, the WinUSB device layer (not available here).
// The endpoint's transfers go to a stream: reads take the bytes the device sent, writes give it bytes.
using System.IO;

namespace Discovery.UsbCommunication
{
    /// <summary>
    /// A bulk endpoint of a USB interface.
    /// </summary>
    public class UsbPipe
    {
        private readonly Stream _stream;

        public UsbPipe(byte address, Stream stream)
        {
            Address = address;
            _stream = stream;
            Policy = new UsbPipePolicy();
        }

        /// <summary>
        /// The endpoint address; the high bit marks the device-to-host direction.
        /// </summary>
        public byte Address { get; private set; }

        public UsbPipePolicy Policy { get; private set; }

        public int Read(byte[] buffer)
        {
            return Read(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Reads up to <paramref name="length"/> bytes; when the device sends nothing the transfer
        /// times out.
        /// </summary>
        public int Read(byte[] buffer, int offset, int length)
        {
            int read = _stream.Read(buffer, offset, length);
            if (read == 0 && length > 0)
            {
                throw new UsbException("The pipe transfer timed out.");
            }
            return read;
        }

        public void Write(byte[] buffer)
        {
            _stream.Write(buffer, 0, buffer.Length);
        }
    }
}
