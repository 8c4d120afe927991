using System;

namespace Common.MemoryUtilities
{
    public class Crc32
    {
        /// <summary>
        /// The state carries over between CrcBuf calls on one instance, so a second call continues
        /// the earlier checksum rather than starting again.
        /// </summary>
        private uint _crc = uint.MaxValue; //initial contents of LFBSR

        /// <summary>
        /// This is the reflected CRC-32 polynomial, processed least significant bit first.
        /// </summary>
        private const uint CrcPoly = 0xedb88320;	//CRC-32 polynomial
        private const uint CrcMask = 0xffffffff;	//Mask for output xor
        private const int ByteBit = 8; // 8 bits per byte
        private const int UInt32Byte = 4; //4 bytes in the 32 bits
        private const int ByteMax = 255; //mask for a single byte blocks

        private static readonly uint[] CrcTable; //CRC-32 Table

        static Crc32()
        {
            CrcTable = new uint[256];
            MakeCrcTable();
        }

        private static void UpdateCrc(ref uint r, byte c)
        {
            // The low byte of the register is combined with the input byte to pick the table entry
            // for the next step.
            r = CrcTable[((byte)r ^ c) & ByteMax] ^ (r >> ByteBit);
        }

        private static void MakeCrcTable()
        {
            for (uint n = 0; n <= ByteMax; n++)
            {
                var temp = n;
                for (uint k = ByteBit; k > 0; k--) //8-bit counter
                {
                    if ((temp & 1) != 0)
                        temp = (temp >> 1) ^ CrcPoly;
                    else
                        temp = temp >> 1;
                }
                CrcTable[n] = temp;
            }
        }

        public uint CrcBuf(Byte[] buffer, int offset, int len)
        {
            while (len-- > 0)
                UpdateCrc(ref _crc, buffer[offset++]);

            return Crc;
        }


        public uint Crc
        {
            // The final XOR is applied only on read, and the running state is left unchanged.
            get { return _crc ^ CrcMask; }
        }

        /// <summary>
        /// Calculates the CRC-32 checksum of the buffer.
        /// Writes the checksum into the last 4 bytes of the buffer.
        /// </summary>
        /// <param name="buffer">Buffer with data and room for the checksum.</param>
        /// <param name="offset">Offset of the checked data.</param>
        public void Calculate(Byte[] buffer, int offset = 0)
        {
            // With a 10-byte buffer and an offset of 2, bytes 2 to 5 are checked and the CRC fills
            // bytes 6 to 9.
            int len = buffer.Length - UInt32Byte - offset;

            CrcBuf(buffer, offset, len);
            var check = Crc;
            // The checksum is stored little-endian, so 0x11223344 is written as 44 33 22 11.
            buffer[buffer.Length - UInt32Byte] = (Byte)(check & ByteMax);
            buffer[buffer.Length - UInt32Byte+1] = (Byte)((check >> ByteBit) & ByteMax);
            buffer[buffer.Length - UInt32Byte+2] = (Byte)((check >> (ByteBit * 2)) & ByteMax);
            buffer[buffer.Length - UInt32Byte+3] = (Byte)((check >> (ByteBit * 3)) & ByteMax);
        }

// ReSharper disable once InconsistentNaming
        /// <summary>
        /// Calculates value of crc of the byte array.
        /// </summary>
        /// <param name="buffer">Buffer with data</param>
        /// <param name="length">Length of crc checked data. Partial crc checking when length specified and it is less then buffer length</param>
        /// <returns>CRC-32 checksum.</returns>
        public static uint CalculateCrc(byte[] buffer, int length = -1)
        {
            // A fresh instance is used so that no earlier state affects the result. A negative
            // length means the whole buffer.
            Common.MemoryUtilities.Crc32 cr = new Crc32();
            cr.CrcBuf(buffer, 0, length < 0 ? buffer.Length : length);
            return cr.Crc;
        }
    }
}
