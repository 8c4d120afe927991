/*
 * Translates this library's ArchiveItemType into the Rebex ArchiveItemTypes filter that
 * ZipHelper.List passes to GetItems.
 */
using System;
using IoCompression = Rebex.IO.Compression;

namespace ObroRo.Common.Compression
{
	internal static class NativeHelper
	{
		internal static IoCompression.ArchiveItemTypes ToNativeType( this ArchiveItemType itemType )
		{
			switch ( itemType )
			{
				case ArchiveItemType.File:
					return IoCompression.ArchiveItemTypes.File;
				case ArchiveItemType.Directory:
					return IoCompression.ArchiveItemTypes.Directory;
				// All adds Orphaned on top of File and Directory, and Unknown maps to Orphaned
				// alone rather than to nothing.
				case ArchiveItemType.All:
					return IoCompression.ArchiveItemTypes.File | IoCompression.ArchiveItemTypes.Directory | IoCompression.ArchiveItemTypes.Orphaned;
				case ArchiveItemType.Unknown:
					return IoCompression.ArchiveItemTypes.Orphaned;
				// Any value outside the four named members, such as a cast 4, throws.
				default:
					throw new ArgumentOutOfRangeException( "itemType" );
			}
		}
	}
}
