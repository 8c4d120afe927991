using System;
using System.Runtime.InteropServices;

namespace ObroRo.Common.Compression
{
	/// <summary>
	/// Describes archive item type.
	/// </summary>
	[ComVisible( true )]
	[Guid( "9687730E-F354-4F10-B006-C507DB842D54" )]
	[Flags]
	public enum ArchiveItemType
	{
		/// <summary>
		/// Unknown item type.
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// File type.
		/// </summary>
		File = 1,

		/// <summary>
		/// Directory type.
		/// </summary>
		Directory = 2,

		/// <summary>
		/// All types: directories and files.
		/// </summary>
		All = File | Directory
	}
}
