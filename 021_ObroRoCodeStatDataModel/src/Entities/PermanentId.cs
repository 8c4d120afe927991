using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStatDataModel.Entities
{
    /// <summary>
    /// Represents permanent entity identifier - GUID.
    /// </summary>
    [ComVisible(true), ProgId("RS10v1CsDataModel.PermanentId"),
    Guid("DDC7183D-C807-45DB-BD1B-AA391EA69861")]
    public class PermanentId : IPermanentId
    {
        #region Constants and Fields

        /// <summary>
        /// Four bytes per group gives four groups of eight hex digits in the string form.
        /// </summary>
        private const int StringFormatBytesPerGroup = 4;
        private const char StringFormatGroupsSeparator = '-';
        /// <summary>
        /// An id is always exactly 16 bytes. The same constant also serves as the radix-16 base in
        /// FromString.
        /// </summary>
        private const int BytesPerId = 16;

        /// <summary>
        /// All sixteen bytes are zero, so IsEmpty is true for it; any other all-zero instance is
        /// equal to it.
        /// </summary>
        private static readonly PermanentId EmptyId = new PermanentId(Enumerable.Repeat<byte>(0, 16));

        private readonly ReadOnlyCollection<byte> _bytes;
        private readonly bool _isEmpty;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PermanentId"/> class.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <exception cref="ArgumentNullException">if bytes parameter is null</exception>
        /// <exception cref="ArgumentException">if number of bytes is not 16.</exception>
        public PermanentId(IEnumerable<byte> bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }

            // The sequence is read once into a new array, so later changes to the caller's
            // collection cannot alter the id.
            var bytesArray = bytes.ToArray();
            if (bytesArray.Length != BytesPerId)
            {
                throw new ArgumentException();
            }

            _bytes = new ReadOnlyCollection<byte>(bytesArray);
            // Computed once, since the bytes cannot change after construction.
            _isEmpty = bytesArray.All(b => b == 0);
        }

        /// <summary>
        /// Generates a new permanent entity identifier.
        /// </summary>
        /// <returns></returns>
        public static PermanentId GenerateStrongRandomId()
        {
            var bytes = new byte[BytesPerId];

            // (Documentation: RNGCryptoServiceProvider.GetBytes Method)
            // The .NET Framework RNGCryptoServiceProvider implementation provides a cryptographically strong random number generator based on either the Cryptographic API (CryptoAPI) SHA-1 algorithm or a managed SHA-1 algorithm, depending on the platform. The .NET Framework RNGCryptoServiceProvider implementation ensures a good distribution of values in a numeric range and is unpredictable to anyone who does not possess knowledge of the initial seed state.
            using (var provider = new RNGCryptoServiceProvider())
            {
                // A new provider is created and disposed for each id.
                provider.GetBytes(bytes);
            }

            return new PermanentId(bytes);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets empty permanent entity identifier.
        /// </summary>
        /// <value>
        /// The empty GUID.
        /// </value>
        public static PermanentId Empty
        {
            get { return EmptyId; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        ///
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        public bool Equals(IPermanentId other)
        {
            if (other == null)
            {
                return false;
            }

            // Equality is by byte content, so any IPermanentId implementation with the same bytes
            // is equal. Null is never equal.
            return _bytes.SequenceEqual(other.Bytes);
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param><filterpriority>2</filterpriority>
        public override bool Equals(object obj)
        {
            var guid = obj as PermanentId;
            // Only PermanentId instances can be equal here; other IPermanentId implementations
            // match only through the typed overload.
            return guid != null && this.Equals(guid);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            // Built from the first four bytes, low byte first. Example: 01 02 03 04 gives
            // 0x04030201. Equal byte sequences always give equal hashes. With the default
            // unchecked arithmetic, a fourth byte of 0x80 or more wraps to a negative value.
            return _bytes[0] +
                   0x00000100 * _bytes[1] +
                   0x00010000 * _bytes[2] +
                   0x01000000 * _bytes[3];
        }

        #endregion

        #region IPermanentId Members

        /// <summary>
        /// Gets GUID bytes.
        /// </summary>
        /// <value>
        /// The bytes.
        /// </value>
        public ReadOnlyCollection<byte> Bytes
        {
            get { return _bytes; }
        }

        /// <summary>
        /// Gets a value indicating whether GUID is empty (all bytes are zero).
        /// </summary>
        /// <value>
        ///   <c>true</c> if GUID is empty; otherwise, <c>false</c>.
        /// </value>
        public bool IsEmpty
        {
            get { return _isEmpty; }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return FormatBytes(_bytes);
        }

        /// <summary>
        /// Creates GUID from the hexadecimal representation in string.
        /// </summary>
        /// <param name="s">The string representing GUID – 16 bytes represented as hexadecimal number, each group of 4 bytes optionally separated by ‘-‘ character.</param>
        /// <returns>GUID</returns>
        public static PermanentId FromString(string s)
        {
            // Trimmed, split on '-', each group cut into hex pairs, and each pair parsed in base
            // 16. Groups may have any even length; only the total of 16 bytes is enforced, by the
            // constructor. Non-hex pairs make Convert.ToByte throw FormatException.
            var splitString = s.Trim().Split(StringFormatGroupsSeparator).SelectMany(
                g => SplitString(g),
                (g, b) => Convert.ToByte(b, BytesPerId));
            return new PermanentId(splitString);
        }

        #endregion

        #region Methods

        private static IEnumerable<string> SplitString(string s)
        {
            // A group with an odd number of digits cannot be cut into byte pairs and is rejected.
            if ((s.Length & 1) != 0)
            {
                throw new ArgumentException();
            }

            for (var i = 0; i < s.Length / 2; i++)
            {
                yield return new string(new[] { s[i * 2], s[i * 2 + 1] });
            }
        }

        private static string FormatBytes(ReadOnlyCollection<byte> bytes)
        {
            // Exact capacity for 16 bytes: 32 hex digits plus 3 separators = 35 characters.
            var result = new StringBuilder(bytes.Count * 2 + (bytes.Count - 1) / StringFormatBytesPerGroup);
            for (var i = 0; i < bytes.Count; i++)
            {
                // A separator goes before bytes 4, 8 and 12. The uppercase result parses back
                // through FromString to the same bytes.
                if (i > 0 && i % StringFormatBytesPerGroup == 0)
                {
                    result.Append(StringFormatGroupsSeparator);
                }

                result.Append(bytes[i].ToString("X2"));
            }

            return result.ToString();
        }
        #endregion
    }
}
