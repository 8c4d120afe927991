/*
 * Lets integers call Max and Min as extension methods, passing both operands to MathTool.
 */
namespace ObroRo.CodeStat.CprAnalysis.Linq
{
	public static class ExtensionInt
	{
		public static int Max(this int left, int right)
		{
			return MathTool.Max(left, right);
		}

		public static int Min(this int left, int right)
		{
			return MathTool.Min(left, right);
		}
	}
}
