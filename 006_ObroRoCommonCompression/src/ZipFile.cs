using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using IoCompression = Rebex.IO.Compression;
using ObroRo.Common.Compression.Resources;

namespace ObroRo.Common.Compression
{
	/// <summary>
	/// A class that represents a Zip archive file
	/// </summary>
	public class ZipFile : IEnumerable<ZipEntry>, IDisposable
	{
		/// <summary>
		/// Null until Open succeeds, and null again after Close. If the constructor's Open throws, it stays null.
		/// </summary>
		private IoCompression.ZipArchive _zipArchive;   // The actual Rebex zip archive

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="fileName">The file to open</param>
		public ZipFile( string fileName )
		{
			Open( fileName );
		}

		public void Dispose()
		{
			if ( _zipArchive != null )
			{
				Close();
			}
		}

		/// <summary>
		/// Opens the zip archive file and parses the contents
		/// </summary>
		/// <param name="fileName">The file to open</param>
		public void Open( string fileName )
		{
			// One archive per instance: a second Open on the same object throws instead of
			// replacing the first archive.
			if ( _zipArchive != null )
			{
				throw new InvalidOperationException();
			}

			if ( fileName == null )
			{
				throw new ArgumentNullException( "fileName" );
			}

			_zipArchive = new IoCompression.ZipArchive( fileName, IoCompression.ArchiveOpenMode.OmReadWrite );
		}

		/// <summary>
		/// Closes the zip archive file.
		/// </summary>
		/// <exception cref="InvalidOperationException"/>
		public void Close()
		{
			if ( _zipArchive == null )
			{
				throw new InvalidOperationException();
			}

			// The archive is closed with the Save action, so Dispose also goes through this save.
			_zipArchive.Close( IoCompression.ArchiveSaveAction.Save );
			_zipArchive = null;
		}

		/// <summary>
		/// Opens a stream for reading an item located in the zip archive
		/// </summary>
		/// <param name="entry">The entry of the item in the zip file to open</param>
		/// <returns>The input stream for the item in the zip file</returns>
		/// <exception cref="InvalidOperationException">
		/// Thrown if the zip File is closed.
		/// </exception>
		public Stream GetInputStream( ZipEntry entry )
		{
			return GetInputStream( entry, null );
		}

		/// <summary>
		/// Opens a stream for reading an item located in the zip archive, with
		/// optional password.
		/// </summary>
		/// <param name="entry">The entry of the item in the zip file to open</param>
		/// <param name="password">The password used to decrypt the uploaded file, null for no
		/// encryption.</param>
		/// <returns>The input stream for the item in the zip file</returns>
		/// <exception cref="InvalidOperationException">
		/// Thrown if the zip File is closed.
		/// </exception>
		public Stream GetInputStream( ZipEntry entry, string password )
		{
			if ( _zipArchive == null )
			{
				throw new InvalidOperationException();
			}

			// Only null selects the overload without a password; an empty string is passed on as a
			// password. A null entry throws a NullReferenceException here. The caller owns the
			// returned stream and must dispose it.
			Stream inputStream = ( password == null ) ? entry.ZipItem.Open() : entry.ZipItem.Open( password );

			return inputStream;
		}

		/// <summary>
		/// Finds the entries in the zip archive that match a pattern
		/// </summary>
		/// <param name="pattern">The pattern text to match</param>
		/// <returns>A List of matching ZipEntries</returns>
		public IEnumerable<ZipEntry> FindEntryList( string pattern )
		{
			if ( _zipArchive == null )
			{
				throw new InvalidOperationException();
			}

			List<ZipEntry> entryList = new List<ZipEntry>();

			try
			{
				// Matches are copied into a new list on each call, so the result is a snapshot and
				// does not change if the archive changes afterwards.
				IoCompression.ZipItemCollection matchingItems = _zipArchive.GetItems( pattern, IoCompression.ArchiveTraversalMode.MultipleItemMask );

				foreach ( IoCompression.ZipItem zipItem in matchingItems )
				{
					entryList.Add( new ZipEntry( zipItem ) );
				}

				return entryList;
			}
			catch ( Exception exc )
			{
				// The message uses only the archive's file name, the same as in ZipHelper.
				throw new CompressionException( String.Format( CultureInfo.InvariantCulture,
					NonLocalizableStrings.CannotListArchiveItems, Path.GetFileName( _zipArchive.FilePath ) ), exc );
			}
		}

		// This method implements the default enumerator, which allows a ZipFile object
		// to be enumerated in a foreach block (e.g. ZipEntry in MyZipFile)
		// Note: Implementing IEnumerable<T> overrides the IEnumerable GetEnumerator() method,
		// so we need to implement it.
		#region IEnumerable<ZipEntry> Members

		public IEnumerator<ZipEntry> GetEnumerator()
		{
			// Each enumeration queries the archive again with "*" and walks a fresh snapshot.
			IEnumerable<ZipEntry> itemEnumerator = FindEntryList( "*" );

			return itemEnumerator.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Kept the same as the generic enumerator so both foreach forms see the same entries.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			IEnumerable itemEnumerator = FindEntryList( "*" );

			return itemEnumerator.GetEnumerator();
		}

		#endregion
	}
}
