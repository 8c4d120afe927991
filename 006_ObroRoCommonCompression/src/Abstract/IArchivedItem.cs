using System;
using System.Runtime.InteropServices;

namespace ObroRo.Common.Compression.Abstract
{
	/// <summary>
	/// Describes archived item.
	/// </summary>
	[ComVisible( true )]
	[Guid( "774BFCE4-A905-4972-B16A-1EC8E72D1117" )]
	[InterfaceType( ComInterfaceType.InterfaceIsIUnknown )]
	public interface IArchivedItem
	{
		/// <summary>
		/// Archive item path.
		/// </summary>
		String Path { get; }
	}
}
