using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace Common.MemoryUtilities
{
    public static class MemoryUtility
    {
        public static readonly char CsvSeparator = ',';
        private static readonly string CsvValueFormatNext = CsvSeparator + "\"{0}\"";
        private const string CsvValueFormatFirst = "\"{0}\"";

        /// <summary>
        /// Preforms marshalling of data buffer to a structure.
        /// </summary>
        /// <typeparam name="T">Structure type.</typeparam>
        /// <param name="buffer">Byte buffer.</param>
        /// <param name="offset">Buffer data offset.</param>
        /// <param name="len">Length of data to copy.</param>
        /// <returns>Structure with copied data.</returns>
        public static T BufferToStruct<T>(Byte[] buffer, int offset, int len)
        {
            // The block is expected to hold at least Marshal.SizeOf(T) bytes, because
            // PtrToStructure reads that many bytes from it whatever len is.
            IntPtr unmanagedAddress = Marshal.AllocHGlobal(len);
            // The finally block frees the unmanaged copy even when the copy or the conversion
            // throws.
            try
            {
                Marshal.Copy(buffer, offset, unmanagedAddress, len);
                return (T)Marshal.PtrToStructure(unmanagedAddress, typeof(T));
            }
            finally
            {
                Marshal.FreeHGlobal(unmanagedAddress);
            }
        }

        /// <summary>
        /// Preforms marshalling of data buffer to a structure.
        /// </summary>
        /// <typeparam name="T">Structure type.</typeparam>
        /// <param name="buffer">Byte buffer.</param>
        /// <returns>Structure with copied data.</returns>
        public static T BufferToStruct<T>(Byte[] buffer)
        {
            // The whole buffer is taken as one record, so its length should match the structure
            // size.
            return BufferToStruct<T>(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Preforms marshalling of data structure to a byte buffer.
        /// </summary>
        /// <typeparam name="T">Structure type.</typeparam>
        /// <param name="structure">Structure to copy from.</param>
        /// <returns>Byte buffer.</returns>
        public static Byte[] StructToBuffer<T>(ref T structure)
        {
            int len = Marshal.SizeOf(structure);
            IntPtr unmanagedAddress = Marshal.AllocHGlobal(len);

            try
            {
                // The last argument is false because the block has just been allocated and holds
                // no earlier structure whose contents would need freeing.
                Marshal.StructureToPtr(structure, unmanagedAddress, false);

                Byte[] buffer = new Byte[len];
                Marshal.Copy(unmanagedAddress, buffer, 0, len);

                return buffer;
            }
            finally
            {
                Marshal.FreeHGlobal(unmanagedAddress);
            }
        }

        /// <summary>
        /// Converts seconds value to DateTime.
        /// </summary>
        /// <param name="seconds">Seconds UTC convention.</param>
        /// <returns>Corresponding DateTime object.</returns>
        public static DateTime SecondsToDateTime(uint seconds)
        {
            // For example, 86400 gives 1970-01-02 00:00:00 UTC.
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds);
        }

        /// <summary>
        /// Converts DateTime to seconds.
        /// </summary>
        /// <param name="dateTime">DateTime object.</param>
        /// <returns>Seconds UTC convention.</returns>
        public static UInt32 DateTimeToSeconds(DateTime dateTime)
        {
            // Subtraction does not look at Kind, so a local time is treated as if it were UTC. The
            // cast truncates fractional seconds, so 1.9 s becomes 1.
            return (uint)(dateTime - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        /// <summary>
        /// Joins two arrays into a single byte array.
        /// </summary>
        /// <param name="firstArray">First array.</param>
        /// <param name="secondArray">Second array.</param>
        /// <returns>Concatenated array.</returns>
        public static Byte[] JoinArrays(Byte[] firstArray, Byte[] secondArray)
        {
            Byte[] joinedArray = new Byte[firstArray.Length + secondArray.Length];
            firstArray.CopyTo(joinedArray, 0);
            secondArray.CopyTo(joinedArray, firstArray.Length);

            return joinedArray;
        }

        /// <summary>
        /// Joins two arrays into a single byte array.
        /// </summary>
        /// <param name="firstArray">First array.</param>
        /// <param name="secondArray">Second array.</param>
        /// <param name="secondArrayOffset">Offset of data inside second array.</param>
        /// <param name="secondArrayLength">Length of data inside second array.</param>
        /// <returns>Concatenated array.</returns>
        public static Byte[] JoinArrays(Byte[] firstArray, Byte[] secondArray, int secondArrayOffset, int secondArrayLength)
        {
            Byte[] joinedArray = new Byte[firstArray.Length + secondArrayLength];
            firstArray.CopyTo(joinedArray, 0);
            Array.Copy(secondArray, secondArrayOffset, joinedArray, firstArray.Length, secondArrayLength);

            return joinedArray;
        }

        /// <summary>
        /// Preforms marshalling of data buffer to a list of structures.
        /// </summary>
        /// <typeparam name="T">Structure type.</typeparam>
        /// <param name="buffer">Byte buffer.</param>
        /// <param name="offset">Buffer data offset.</param>
        /// <param name="count">Number of structures to be copied.</param>
        /// <returns>List of structures with copied data.</returns>
        public static IList<T> BufferToStructList<T>(Byte[] buffer, int offset, int count)
        {
            var structureLength = Marshal.SizeOf(typeof(T));
            var structureList = new List<T>(count);

            // Records are read back to back. With a size of 8, an offset of 4 and a count of 3,
            // bytes 4 to 27 are read. A count of 0 gives an empty list.
            for (int index = offset; count > 0; count--)
            {
                structureList.Add(BufferToStruct<T>(buffer, index, structureLength));
                index += structureLength;
            }

            return structureList;
        }

        /// <summary>
        /// Preforms marshalling of data structure to CSV representation.
        /// </summary>
        /// <typeparam name="T">Structure type.</typeparam>
        /// <param name="structure">Structure to marshal.</param>
        /// <param name="divideByWords">Whether to divide by words field name which consists of multiple words.</param>
        /// <returns>CSV line representation.</returns>
        public static Byte[] StructToCsv<T>(ref T structure, bool divideByWords = false)
        {
            return ObjectToCsv<T>(structure, divideByWords);
        }

        /// <summary>
        /// Preforms marshalling of structure type to CSV header representation.
        /// </summary>
        /// <typeparam name="T">Structure type.</typeparam>
        /// <param name="divideByWords">Whether to divide field names by words which consist of multiple ones.</param>
        /// <param name="replacementStrings">Replacement strings for fields in place of original names.</param>
        /// <returns>CSV line representation.</returns>
        public static Byte[] StructToCsvHeader<T>(bool divideByWords = false, params string[] replacementStrings)
        {
            return ObjectToCsv<T>(null, divideByWords, replacementStrings);
        }

        /// <summary>
        /// A null structure selects header mode, and field names are written instead of values.
        /// Each value is quoted, so two fields give "a","b" followed by a line break.
        /// </summary>
        private static Byte[] ObjectToCsv<T>(object structure, bool divideByWords, params string[] replacementStrings)
        {
            var structType = typeof(T);
            var structCsv = new StringBuilder();
            var index = 0;

            foreach (var field in structType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy))
            {
                object fieldValue;

                // Replacement strings match fields by position. A missing or null entry falls back
                // to the field name, and replacements are split into words too.
                if (structure == null)
                    fieldValue = FieldToCsv(replacementStrings.Length > index && replacementStrings[index] != null ? replacementStrings[index] : field.Name, divideByWords);
                else
                {
                    fieldValue = field.GetValue(structure);

                    // Only enum values are split into words. Other values are written as their
                    // default string form.
                    if (fieldValue is Enum && divideByWords)
                        fieldValue = FieldToCsv(fieldValue.ToString(), true);
                }

                structCsv.AppendFormat(index == 0 ? CsvValueFormatFirst : CsvValueFormatNext, fieldValue);

                index++;
            }

            structCsv.AppendLine();

            // Characters outside ASCII are replaced during encoding.
            return Encoding.ASCII.GetBytes(structCsv.ToString());
        }

        private static string FieldToCsv(string fieldName, bool divideByWords)
        {
            if (!divideByWords) return fieldName;

            StringBuilder result = new StringBuilder();

            int prevUpperCaseCharIndex = 0;

            // The scan starts at 1 because the first character always begins a word.
            // "SerialNumber" becomes "Serial Number".
            for (int index = 1; index < fieldName.Length; index++)
                if (char.IsUpper(fieldName, index))
                {
                    result.Append(fieldName.Substring(prevUpperCaseCharIndex, index - prevUpperCaseCharIndex));
                    result.Append(' ');
                    prevUpperCaseCharIndex = index;
                }

            result.Append(fieldName.Substring(prevUpperCaseCharIndex, fieldName.Length - prevUpperCaseCharIndex));

            return result.ToString();
        }

        public static T CsvToStruct<T>(Stream stream) where T : new()
        {
            string structFieldNamesLine;
            string structValuesLine;

            // Disposing the reader also closes the given stream. Only the first two lines are
            // read: the header and one row of values.
            using (var streamReader = new StreamReader(stream))
            {
                structFieldNamesLine = streamReader.ReadLine();
                structValuesLine = streamReader.ReadLine();
            }

            if (structFieldNamesLine == null || structValuesLine == null)
                throw new InvalidDataException("Incorrect CSV data format.");

            var structType = typeof(T);
            // The structure is held as object so that SetValue changes this boxed instance.
            // Setting a field on an unboxed value type would only change a copy.
            object structure = new T();

            // Spaces are removed so that a header written with divideByWords, such as "Serial
            // Number", matches the field SerialNumber again.
            var structFieldNames = structFieldNamesLine.Replace("\"", string.Empty).Replace(" ", string.Empty).Split(new[] { CsvSeparator });
            var structValues = structValuesLine.Replace("\"", string.Empty).Split(new[] { CsvSeparator });

            var index = 0;
            foreach (var fieldName in structFieldNames)
            {
                var field = structType.GetField(fieldName);
                if (field != null)
                    field.SetValue(structure, field.FieldType.IsEnum
                        ? Enum.Parse(field.FieldType, structValues[index].Replace(" ", string.Empty))
                        : Convert.ChangeType(structValues[index], field.FieldType));
                // The index advances even for unknown names, so values stay aligned with their
                // header columns.
                index++;
            }

            return (T)structure;
        }
    }
}
