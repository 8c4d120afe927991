using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ObroRo.LpCr2.Communication.RFC7230
{
    /// <summary>
    /// Provides helper methods for extraction grammar tokens from <see cref="StringBuilder"/>.
    /// </summary>
    internal static class AugmentedBackusNaurFormExtensions
    {
        /// <summary>
        /// Extracts a token from the content.
        /// </summary>
        /// <param name="content">The buffer where a token should root from.</param>
        /// <param name="error">The error that should be thrown if specified buffer content does not include proper token sequence.</param>
        /// <returns>The grammar token extracted from the content.</returns>
        public static string ExtractToken(this StringBuilder content, Exception error)
        {
            // The supplied exception is thrown as is. An empty buffer or a non-token first
            // character fails, since a token needs at least one character.
            if (content.Length == 0 || !AugmentedBackusNaurForm.IsTokenChar(content[0]))
            {
                throw error;
            }

            StringBuilder token = StringBuilderFactory.Create();

            // Stops at the first non-token character and leaves it in the buffer for the caller.
            while (content.Length > 0)
            {
                char c = content[0];

                if (!AugmentedBackusNaurForm.IsTokenChar(c))
                {
                    break;
                }

                token.Append(c);

                content.Remove(0, 1);
            }

            return token.ToString();
        }

        /// <summary>
        /// Extracts a quoted string from the content.
        /// </summary>
        /// <param name="content">The buffer where a quoted string should root from.</param>
        /// <param name="error">The error that should be thrown if specified buffer content does not include proper quoted-string sequence.</param>
        /// <returns>The grammar quoted-string extracted from the content.</returns>
        public static string ExtractQuotedString(this StringBuilder content, Exception error)
        {
            if (content.Length == 0 || content[0] != '\"')                          // Open quote sign.
            {
                throw error;
            }

            content.Remove(0, 1);                                                   // Remove the open quote.

            StringBuilder quotedContent = StringBuilderFactory.Create();

            char c = '\0';

            while (content.Length > 0)
            {
                c = content[0];

                // Escapes are consumed by ExtractQuotedPair, so only an unescaped quote ends the
                // string: the input "a\"b", with its quotes, yields a"b.
                if (c == '\"')                                                      // A quote sign is a terminate sign (whether or not is an escaped sign has been already checked and extracted).
                {
                    break;
                }

                quotedContent.Append(content.ExtractQuotedPair(error));
            }

            // c holds the start of the last pair read. If the buffer ran out before a closing
            // quote, c is not a quote and the error is thrown.
            if (c != '\"')                                                          // The invalid sequence of characters (should include '\"').
            {
                throw error;
            }

            content.Remove(0, 1);                                                   // Remove the close quote.

            return quotedContent.ToString();                                        // Return the quoted string (without quotes).
        }

        /// <summary>
        /// Extracts a comment from the content.
        /// </summary>
        /// <param name="content">The buffer where a comment should root from.</param>
        /// <param name="error">The error that should be thrown if specified buffer content does not include proper comment sequence.</param>
        /// <returns>The grammar comment extracted from the content.</returns>
        public static string ExtractComment(this StringBuilder content, Exception error)
        {
            if (content.Length == 0 || content[0] != '(')                           // Open parenthesis sign.
            {
                throw error;
            }

            content.Remove(0, 1);                                                   // Remove the open parenthesis.

            StringBuilder commentContent = StringBuilderFactory.Create();

            char c = '\0';

            while (content.Length > 0)
            {
                c = content[0];

                if (c == ')')                                                      // A parentheses sign is the terminate sign (whether or not is an escaped sign has been already checked and extracted).
                {
                    break;
                }

                // Nested comments are consumed recursively and left out: "(a (b) c)" returns "a
                // c", with two spaces.
                if (c == '(')                                                      // A recursive call to extract comment.
                {
                    content.ExtractComment(error);                                 // The extracted comment should not be included in the result comment, it should be only reset in order to move next characters.
                }
                else
                {
                    commentContent.Append(content.ExtractQuotedPair(error));
                }
            }

            // This also fails when the buffer ends right after a nested comment, since c is then
            // '('.
            if (c != ')')                                                           // The invalid sequence of characters (should include ')').
            {
                throw error;
            }

            content.Remove(0, 1);                                                    // Remove the close parenthesis.

            return commentContent.ToString();                                        // Return the comment without parentheses.
        }

        /// <summary>
        /// Extracts a quote pair from the content.
        /// </summary>
        /// <param name="content">The buffer where a quote pair should root from.</param>
        /// <param name="error">The error that should be thrown if specified buffer content does not include proper quote pair sequence.</param>
        /// <returns>The extracted char (that could be escaped).</returns>
        public static char ExtractQuotedPair(this StringBuilder content, Exception error)
        {
            if (content.Length == 0)
            {
                throw error;
            }

            char result = content[0];

            content.Remove(0, 1);

            // A backslash makes the next character literal; a trailing backslash with nothing
            // after it throws.
            if (result == '\\')                                                      // Check for an escaped char.
            {
                if (content.Length == 0)                                             // Invalid sequence of character. The escaped chasn't been found.
                {
                    throw error;
                }

                result = content[0];                                                 // This character is excaped.

                content.Remove(0, 1);
            }

            return result;
        }
    }
}
