using ObroRo.CodeStat.Reports.Headers.Abstract;

namespace ObroRo.CodeStat.Reports.Headers
{
	/// <summary>
	/// Interface for header.
	/// </summary>
	internal abstract class Header : IHeader
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Header"/> class.
		/// </summary>
		/// <param name="reportCaption">Name of report.</param>
		protected Header(string reportCaption)
		{
				// Stored as given, with no null or empty check, so the title prints whatever
				// caption is passed.
				ReportCaption = reportCaption;
		}

		#region IHeader Members

		/// <summary>
		/// The report's caption
		/// </summary>
		public string ReportCaption { get; private set; }

		#endregion
	}
}
