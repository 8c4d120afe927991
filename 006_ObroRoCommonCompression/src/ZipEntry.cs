using System;

namespace ObroRo.Common.Compression
{
	/// <summary>
	/// A class that represents an item located in a Zip archive file
	/// </summary>
	public class ZipEntry
	{
		/// <summary>
		/// Internal so entries can only come from ZipFile. Every property reads the wrapped item
		/// live, with no copy taken.
		/// </summary>
		internal ZipEntry( Rebex.IO.Compression.ZipItem zipItem )
		{
			ZipItem = zipItem;
		}

		internal Rebex.IO.Compression.ZipItem ZipItem { get; private set; }

		public string Path
		{
			get
			{
				// workaround - Remove a leading backslash.  We aren't sure why he will put one in, but if
				// we don't remove it the path we return is wrong because we may not be starting at the top
				// level of the archive.
				if ( ZipItem.Path.StartsWith( "\\" ) )
				{
					// Only one leading backslash is removed, for example "\dir\a.txt" becomes
					// "dir\a.txt".
					return ZipItem.Path.Substring( 1 );
				}

				return ZipItem.Path;
			}
		}

		public string Name
		{
			get { return ZipItem.Name; }
		}

		public Int64 Length
		{
			get { return ZipItem.Length; }
		}

		public DateTime? CreationTime
		{
			get { return ZipItem.CreationTime; }
		}

		public bool IsDeleted
		{
			get { return ZipItem.IsDeleted; }
		}

		public bool IsFile
		{
			get { return ZipItem.IsFile; }
		}

		public bool IsDirectory
		{
			get { return ZipItem.IsDirectory; }
		}

		public bool IsEncrypted
		{
			get { return ZipItem.IsEncrypted; }
		}
	}
}
