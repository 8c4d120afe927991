using System.Text;

namespace ObroRo.LpCr2.Communication.RFC7230
{
    /// <summary>
    /// Decodes the octets of an HTTP message into characters, one octet at a time, using UTF8
    /// encoding. An instance keeps the octets of a character that is not complete yet, so one
    /// instance decodes one sequence of octets.
    /// </summary>
    internal sealed class Octet
    {
        /// <summary>
        /// The whitespace octets of the grammar: SP and HTAB.
        /// </summary>
        public static readonly char[] WhiteSpaces = { ' ', '\t' };

        private readonly Decoder _decoder = Encoding.UTF8.GetDecoder();
        private readonly byte[] _octets = new byte[1];
        private readonly char[] _symbols = new char[2];

        /// <summary>
        /// Decodes the next octet. Returns the characters it completes, which is an empty string
        /// while a multi-octet character is still incomplete.
        /// </summary>
        public string Decode(byte octet)
        {
            _octets[0] = octet;
            int count = _decoder.GetChars(_octets, 0, 1, _symbols, 0);
            return new string(_symbols, 0, count);
        }
    }
}
