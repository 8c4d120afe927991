namespace ObroRo.CodeStat.UI.Controls.Shared.ViewModels
{
	/// <summary>
	/// Values for the length argument of <see cref="TextEditorViewModel"/>: None sets no limit
	/// (a MaxLength of 0 lets the text box take any length).
	/// </summary>
	public static class TextEditorFlags
	{
		public const int None = 0;
	}
}
