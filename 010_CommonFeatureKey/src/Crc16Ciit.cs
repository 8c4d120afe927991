/*
 * Computes a table-driven 16-bit CRC over polynomial 0x1021, most significant bit first. The
 * running value starts at the constructor's seed, and each Update call folds in more data, so
 * callers must feed bytes in a fixed order and read Crc at the end.
 */
using System;
using System.Text;

namespace Common.FeatureKey
{
	public class Crc16Ciit
	{
		private const ushort CrcPoly = 0x1021;
		private const int ByteBit = 8;
		private const int ByteMax = 1 << ByteBit;
		private ushort _crc16 = 0xFFFF;
        private readonly ushort[] _crc16Table = new ushort[ByteMax];

		public Crc16Ciit(ushort seed)
        {
            _crc16 = seed;
            MakeCrc16Table(ref _crc16Table);
        }

        private static void MakeCrc16Table(ref ushort[] crc16Table)
        {
	        for (ulong dividend = 0; dividend < ByteMax; dividend++)
            {
		        ulong remainder = dividend << ByteBit;

		        for (ulong bit = 0; bit < ByteBit; bit++)
				{
					// Example for dividend 1: 0x0100 shifts seven times with no carry to 0x8000,
					// then the eighth shift carries and XORs in the polynomial, giving table[1] =
					// 0x1021.
					remainder = (remainder << 1) ^ (ulong)((remainder & 0x8000) != 0 ? CrcPoly : 0);
				}

		        crc16Table[dividend] = (ushort)remainder;
            }

        }

		private void CalculateCheckSum(byte[] buffer, ref ushort seed)
        {
            for (uint index = 0; index < buffer.Length; index++)
            {
                Update(buffer[index], ref seed);
            }
        }

		private void Update(byte value, ref ushort crc)
		{
            // The running CRC's top byte XOR the input selects the table entry, which is combined
            // with the CRC shifted up a byte; the cast drops bits above 16.
            crc = (ushort)(_crc16Table[(crc >> ByteBit) & 0xFF ^ value & 0xFF] ^ (crc << ByteBit));
        }

        public void Update(byte value)
        {
            Update(value, ref _crc16);
        }

		public void Update(ushort value)
		{
			// Feeds both bytes in BitConverter's platform order, low byte first on little-endian
			// machines.
			CalculateCheckSum(BitConverter.GetBytes(value), ref _crc16);
		}

        public ushort Crc { get { return _crc16; } }
    }
}
