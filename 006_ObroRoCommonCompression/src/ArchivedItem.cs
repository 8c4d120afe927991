using System;
using ObroRo.Common.Compression.Abstract;

namespace ObroRo.Common.Compression
{
	/// <summary>
	/// IArchivedItem implementation.
	/// </summary>
	internal class ArchivedItem : IArchivedItem
	{
		#region IArchivedItem Members

		/// <summary>
		/// Archive item path.
		/// </summary>
		public String Path { get; set; }

		#endregion
	}
}
