/*
 * Character-class predicates for HTTP/1.1 syntax. Each one tests a single char against fixed ASCII
 * ranges or lists, and IsToken combines them to check a whole string.
 */
using System.Linq;

namespace ObroRo.LpCr2.Communication.RFC7230
{
    internal static class AugmentedBackusNaurForm
    {
        public static bool IsAlpha(char c)
        {
            return ('A' <= c && c <= 'Z') || ('a' <= c && c <= 'z');
        }

        public static bool IsDigit(char c)
        {
            return '0' <= c && c <= '9';
        }

        public static bool IsHexDigit(char c)
        {
            // Only uppercase A to F count as hex letters, so 'a' through 'f' return false.
            return ('0' <= c && c <= '9') || ('A' <= c && c <= 'F');
        }

        public static bool IsWhiteSpace(char c)
        {
            return c == ' ' || c == '\t';
        }

        public static bool IsVisibleChar(char c)
        {
            // The range '!' to '~' is 0x21 to 0x7E, so space and the control characters are not
            // counted as visible.
            return '!' <= c && c <= '~';
        }

        public static bool IsDelimiter(char c)
        {
            return
                c == '"' || c == '(' || c == ')' || c == ',' ||
                c == '/' || c == ':' || c == ';' || c == '<' ||
                c == '=' || c == '>' || c == '?' || c == '@' ||
                c == '[' || c == '\\' || c == ']' || c == '{' || c == '}';
        }

        public static bool IsTokenChar(char c)
        {
            return
                AugmentedBackusNaurForm.IsAlpha(c) ||
                AugmentedBackusNaurForm.IsDigit(c) ||
                c == '!' || c == '#' || c == '$' || c == '%' ||
                c == '&' || c == '\'' || c == '*' || c == '+' ||
                c == '-' || c == '.' || c == '^' || c == '_' ||
                c == '`' || c == '|' || c == '~';
        }

        public static bool IsObsoleteText(char c)
        {
            // Accepts 0x80 through 0xFF, the chars just above 7-bit ASCII up to 255.
            return 0x80 <= c && c <= 0xff;
        }

        public static bool IsToken(string candidate)
        {
            // Null and empty strings are rejected before All is called, because All returns true
            // for an empty sequence.
            return candidate != null && candidate.Length > 0 &&
                   candidate.All(IsTokenChar);
        }
    }
}
