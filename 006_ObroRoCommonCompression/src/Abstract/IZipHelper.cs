using System;
using System.Runtime.InteropServices;

namespace ObroRo.Common.Compression.Abstract
{
	/// <summary>
	/// Encapsulates archive extracting and compressing operations.
	/// </summary>
	[ComVisible( true )]
	[Guid( "D45AF4C1-6ED7-4CB8-A68D-BBD28849C5A2" )]
	[InterfaceType( ComInterfaceType.InterfaceIsIUnknown )]
	public interface IZipHelper
	{
		/// <summary>
		/// Extracts all files from archive to destination directory.
		/// </summary>
		/// <param name="arcPath">Archive path.</param>
		/// <param name="destDir">Destination directory.</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="arcPath"/> or <paramref name="destDir"/> param is null.
		/// </exception>
		/// <exception cref="CompressionException">Extracting error.</exception>
		void Unzip( String arcPath, String destDir );
	}
}
