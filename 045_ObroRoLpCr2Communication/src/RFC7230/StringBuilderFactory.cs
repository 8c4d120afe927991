using System.Text;

namespace ObroRo.LpCr2.Communication.RFC7230
{
    /// <summary>
    /// Creates the string builders used while parsing and writing HTTP messages.
    /// </summary>
    internal static class StringBuilderFactory
    {
        public static StringBuilder Create()
        {
            return new StringBuilder();
        }

        public static StringBuilder Create(string value)
        {
            return new StringBuilder(value);
        }
    }
}
