using System;
using System.Linq;
using System.Net;
using System.Security.Cryptography;

namespace ObroRo.SDK.Utils
{
    /// <summary>
    /// Builds name-based version 5 GUIDs from a SHA-1 hash, so the same name and namespace always
    /// give the same GUID.
    /// </summary>
    internal static class GuidVersion5
    {
        /// <summary>
        /// An arbitrary GUID that is used to start our GUID5 calculations.
        /// </summary>
        private const string NamespaceGuid = "D0B1A97D-CEEC-42EA-8C64-E60B3324DEA4";

        /// <summary>
        /// Calculates a new version five GUID.
        /// </summary>
        /// <param name="name">The name from which to calculate the GUID.</param>
        /// <param name="capitalizeName">if set to <c>true</c> [capitalize name].</param>
        /// <param name="namespaceGuidString">The namespace GUID string.</param>
        /// <returns>The calculated GUID.</returns>
        public static Guid NewGuid(string name, bool capitalizeName = true, string namespaceGuidString = NamespaceGuid)
        {
            // Upper-casing maps serials that differ only in letter case to the same GUID. The name
            // must not be null.
            if (capitalizeName)
            {
                name = name.ToUpper();
            }

            // HostToNetworkOrder(1) returns 1 only on a big-endian host, so this is true on
            // little-endian machines.
            bool isLittleEndian = IPAddress.HostToNetworkOrder(1) != 1;
            var hashAlgorithm = SHA1.Create();
            //convert the name to a sequence of octets (as defined
            // by the standard or conventions of its namespace) (step 3)
            // UTF-16LE encoding
            var namespaceGuid = new Guid(namespaceGuidString);
            // ToByteArray stores the first three groups little-endian. After the swap the bytes
            // follow the text, e.g. D0 B1 A9 7D CE EC 42 EA for this namespace.
            if (isLittleEndian)
            {
                //Need to flip the order of the bytes to get them represented the same as .NET
                namespaceGuid = new Guid(ChageGuidEndian(namespaceGuid.ToByteArray()));
            }

            // The name is trimmed, then each char adds its low byte and then its high byte, e.g.
            // "AB" adds 41 00 42 00.
            var nameBytes = namespaceGuid.ToByteArray().Concat(name.Trim().SelectMany(c => new[] { (byte)c, (byte)(c >> 8) })).ToArray();

            // compute the hash of the name space ID concatenated with the name (step 4)
            byte[] hash = hashAlgorithm.ComputeHash(nameBytes);

            // most bytes from the hash are copied straight to the bytes of the new GUID (steps 5-7, 9, 11-12)
            byte[] newGuid = hash.Take(16).ToArray();

            if (isLittleEndian)
            {
                // Swapped back so the Guid constructor reads the hash in text order. Index 7 is
                // then the high byte of the third group.
                newGuid = ChageGuidEndian(newGuid);
            }

            // set the four most significant bits (bits 12 through 15) of the
            // time_hi_and_version field to the appropriate 4-bit version number
            // from Section 4.1.3 (step 8)
            newGuid[7] = (byte)((newGuid[7] & 0x0F) | 0x50);

            // set the two most significant bits (bits 6 and 7) of the
            // clock_seq_hi_and_reserved to zero and one, respectively (step 10)
            newGuid[8] = (byte)((newGuid[8] & 0x3F) | 0x80);
            // E.g. 0xA3 at index 7 becomes 0x53 and 0xFF at index 8 becomes 0xBF, so the third
            // group starts with 5.
            return new Guid(newGuid);
        }

        /// <summary>
        /// Reverses bytes 0-3, 4-5 and 6-7 on a copy. Applying it twice gives back the input.
        /// </summary>
        private static byte[] ChageGuidEndian(byte[] bytes)
        {
            byte[] netorder = (byte[])bytes.Clone();
            netorder[0] = bytes[3];
            netorder[1] = bytes[2];
            netorder[2] = bytes[1];
            netorder[3] = bytes[0];
            netorder[4] = bytes[5];
            netorder[5] = bytes[4];
            netorder[6] = bytes[7];
            netorder[7] = bytes[6];
            return netorder;
        }
    }
}
