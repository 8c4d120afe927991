using System;

namespace ObroRo.CSS.ToolBox
{
    /// <summary>
    /// Unpacks raw sample data, as read from device episode streams, into values.
    /// </summary>
    public static class BinaryDataConverter
    {
        /// <summary>
        /// Reads the data as consecutive little-endian 16-bit signed values. A trailing odd byte is
        /// ignored.
        /// </summary>
        public static Int16[] UnpackInt16LittleEndianFromBinary(Byte[] data)
        {
            return UnpackInt16LittleEndianFromBinary(data, value => value);
        }

        /// <summary>
        /// Reads the data as consecutive little-endian 16-bit signed values and passes each through
        /// the converter.
        /// </summary>
        public static T[] UnpackInt16LittleEndianFromBinary<T>(Byte[] data, Func<Int16, T> converter)
        {
            return UnpackUInt16LittleEndianFromBinary(data, value => converter(unchecked((Int16)value)));
        }

        /// <summary>
        /// Reads the data as consecutive little-endian 16-bit unsigned values and passes each
        /// through the converter.
        /// </summary>
        public static T[] UnpackUInt16LittleEndianFromBinary<T>(Byte[] data, Func<UInt16, T> converter)
        {
            var result = new T[data.Length / 2];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = converter((UInt16)(data[2 * i] | (data[2 * i + 1] << 8)));
            }

            return result;
        }
    }
}
