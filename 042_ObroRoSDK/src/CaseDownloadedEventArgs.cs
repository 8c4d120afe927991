using System;

namespace ObroRo.SDK
{
	/// <summary>
	/// Notifies a new download case event.
	/// </summary>
	public class CaseDownloadedEventArgs : EventArgs, ICaseDownloadedEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CaseDownloadedEventArgs"/> class.
		/// </summary>
		/// <param name="dprId"></param>
		/// <param name="filePath"></param>
		public CaseDownloadedEventArgs(string dprId, string filePath)
		{
			// Both values are set only here and cannot change afterwards; null or empty strings
			// are not rejected.
			DprId = dprId;
			FilePath = filePath;
		}

		/// <summary>
		/// Gets DPR id.
		/// </summary>
		/// <value>The DPR id.</value>
		public string DprId { get; private set; }
		
		/// <summary>
		/// Gets file path.
		/// </summary>
		/// <value>The file path.</value>
		public string FilePath { get; private set; }
	}
}
