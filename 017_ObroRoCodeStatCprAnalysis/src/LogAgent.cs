/*
 * Defines a static Debug method that takes a format and arguments; its body is empty.
 */
namespace ObroRo.CodeStat.CprAnalysis
{
    internal class LogAgent
    {
        public static void Debug(string fmt, params object[] args)
        {
        }
    }
}
