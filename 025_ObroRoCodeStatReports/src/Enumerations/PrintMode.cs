/*
 * The first member, Unknown, is zero, so an unset or default(PrintMode) value reads as Unknown.
 */
namespace ObroRo.CodeStat.Reports.Enumerations
{
    public enum PrintMode
    {
        Unknown,
        Preview,
        Print
    }
}
