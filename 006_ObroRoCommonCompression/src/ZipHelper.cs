using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using ObroRo.Common.Compression.Abstract;
using ObroRo.Common.Compression.Resources;
using IoCompression = Rebex.IO.Compression;

namespace ObroRo.Common.Compression
{
	/// <summary>
	/// ZipHelper encapsulates archive extracting and compressing operations.
	/// </summary>
	[ProgId( "RS10v1CmnCompression.ZipHelper" )]
	[ComVisible( true )]
	[ClassInterface( ClassInterfaceType.None )]
	[ComDefaultInterface( typeof ( IZipHelper ) )]
	[Guid( "9B537707-9A9F-4112-98B1-A85C983D08FC" )]
	public class ZipHelper : IZipHelper
	{
		#region IZipHelper methods

		/// <summary>
		/// COM clients cannot call static members, so this explicit interface member forwards them
		/// to the static Unzip.
		/// </summary>
		void IZipHelper.Unzip( String arcPath, String destDir )
		{
			Unzip( arcPath, destDir );
		}

		#endregion

		/// <summary>
		/// Extracts all files from archive to destination directory.
		/// </summary>
		/// <param name="arcPath">Archive path.</param>
		/// <param name="destDir">Destination directory.</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="arcPath"/> or <paramref name="destDir"/> param is null.
		/// </exception>
		/// <exception cref="CompressionException">Extracting error.</exception>
		public static void Unzip( String arcPath, String destDir )
		{
			// The argument checks sit outside the try block, so a null argument surfaces as
			// ArgumentNullException and is not wrapped in CompressionException.
			if ( arcPath == null )
			{
				throw new ArgumentNullException( "arcPath" );
			}
			if ( destDir == null )
			{
				throw new ArgumentNullException( "destDir" );
			}

			try
			{
				using ( IoCompression.ZipArchive archive = new IoCompression.ZipArchive( arcPath, IoCompression.ArchiveOpenMode.OmReadWrite ) )
				{
					// Files already in destDir with the same relative path are replaced without
					// warning.
					archive.ExtractAll( destDir, IoCompression.ArchiveActionOnExistingFile.Overwrite );
				}
			}
			catch ( Exception exc )
			{
				// Every failure, including open and I/O errors, becomes a CompressionException.
				// The message holds only the archive's file name, not its full path.
				throw new CompressionException( String.Format( CultureInfo.InvariantCulture,
					NonLocalizableStrings.CannotUnpackArchive, Path.GetFileName( arcPath ) ), exc );
			}
		}

		/// <summary>
		/// Lists files in archive via file type and mask.
		/// </summary>
		/// <param name="path">Path to the archive.</param>
		/// <param name="arcPathOrMask">Path or mask for listing archive items.</param>
		/// <param name="itemType">Item type to be listed.</param>
		/// <param name="recursively">Specifies whether items should be listed recursively (including files in subdirectories).</param>
		/// <returns>Returns list of <see cref="IArchivedItem"/> which represents archived files.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="path"/> param is null.</exception>
		/// <exception cref="CompressionException">Listing error.</exception>
		public static IEnumerable<IArchivedItem> List( String path, String arcPathOrMask, ArchiveItemType itemType, Boolean recursively )
		{
			if ( path == null )
			{
				throw new ArgumentNullException( "path" );
			}

			// The results are copied into this list while the archive is open, so callers can
			// enumerate them after it is disposed. Only each item's Path is kept.
			List<IArchivedItem> archivedItems = new List<IArchivedItem>();

			try
			{
				using ( var archive = new IoCompression.ZipArchive( path, IoCompression.ArchiveOpenMode.OmReadWrite ) )
				{
					// ToNativeType runs inside the try block, so an undefined itemType surfaces as
					// CompressionException rather than ArgumentOutOfRangeException.
					IoCompression.ZipItemCollection itemCollection = archive.GetItems( arcPathOrMask,
						recursively ? IoCompression.ArchiveTraversalMode.Recursively : IoCompression.ArchiveTraversalMode.FlatList,
						itemType.ToNativeType() );

					foreach ( IoCompression.ZipItem zipItem in itemCollection )
					{
						archivedItems.Add( new ArchivedItem { Path = zipItem.Path } );
					}

					return archivedItems;
				}
			}
			catch ( Exception exc )
			{
				throw new CompressionException( String.Format( CultureInfo.InvariantCulture,
					NonLocalizableStrings.CannotListArchiveItems, Path.GetFileName( path ) ), exc );
			}
		}
	}
}
