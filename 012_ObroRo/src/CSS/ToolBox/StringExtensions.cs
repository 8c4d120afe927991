using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ObroRo.CSS.ToolBox
{
    public static class StringExtensions
    {
        #region "FormatEx()"

        private static readonly IList<Regex> RegexList = new List<Regex>();

        // Note: Regular expression plucked from http://stackoverflow.com/a/244933/80003
        // REMARK: the actual regular expression is created dynamically for the given argument index. The pattern from stackoverflow
        // is used as a base, adding the index as required
        private const string FormatExRegularExpressionPatternStart = @"(?<=(?:[^\{]|^)(?:\{\{)*)\{(?!\{)(?:\'(?<G1>[^\']*)\')?(?<G2>";
        private const string FormatExRegularExpressionPatternEnd = @"(?:\:[^\{\}\']*)?)(?:\'(?<G3>[^\']*)\')?\}";
        private const string FormatExReplacement = @"${G1}{${G2}}${G3}";
        
        /// <summary>
        /// Adds regexes for every index up to the requested one, so RegexList[i] always matches
        /// placeholder {i}. For example, a first call with index 2 adds entries for 0, 1 and 2.
        /// </summary>
        private static Regex GetRegexp(int index)
        {
            for (int count = RegexList.Count; count <= index; count++)
            {
                RegexList.Add(new Regex(
                    FormatExRegularExpressionPatternStart + count + FormatExRegularExpressionPatternEnd));
            }
            return RegexList[index];
        }

        /// <summary>
        /// Formats a string like <c>String.Format</c>
        /// but omits a placeholder, together with its quoted prefix and suffix text,
        /// when the argument is null or empty.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="args">The args.</param>
        /// <returns></returns>
        public static string FormatEx(this string format, params object[] args)
        {
            // Each argument rewrites its own placeholders. FormatEx("{0}{', '1}", "Smith", "John")
            // gives "Smith, John". With "" or null as the second argument it gives "Smith", and
            // the quoted ", " is dropped too.
            for (int i=0; i < args.Length; i++)
            {
                Regex regex = GetRegexp(i);
                format =
                    regex.Replace(format,
                                  args[i] == null || args[i].ToString().Length == 0 ? string.Empty : FormatExReplacement);
            }
            // Escaped "{{" is never matched by the lookbehind, so it reaches String.Format
            // unchanged.
            return string.Format(format, args);
        }

        #endregion
    }
}
