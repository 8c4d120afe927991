// Stand-in for Rebex ZIP (Rebex.IO.Compression), which can't be had: one item of a ZipArchive, read through
// System.IO.Compression.
using System;
using System.IO;
using Sys = System.IO.Compression;

namespace Rebex.IO.Compression
{
    public class ZipItem
    {
        private readonly Sys.ZipArchiveEntry _entry;
        private readonly bool _isEncrypted;

        internal ZipItem(Sys.ZipArchiveEntry entry, bool isEncrypted)
        {
            _entry = entry;
            _isEncrypted = isEncrypted;
        }

        /// <summary>Path inside the archive, with backslashes and without a trailing one for folders.</summary>
        public string Path
        {
            get { return _entry.FullName.Replace('/', '\\').TrimEnd('\\'); }
        }

        public string Name
        {
            get
            {
                var path = Path;
                return path.Substring(path.LastIndexOf('\\') + 1);
            }
        }

        public long Length
        {
            get { return _entry.Length; }
        }

        /// <summary>A zip entry keeps only its last write time, so no creation time is known.</summary>
        public DateTime? CreationTime
        {
            get { return null; }
        }

        /// <summary>Items read from a file are never marked deleted: nothing here deletes them.</summary>
        public bool IsDeleted
        {
            get { return false; }
        }

        public bool IsDirectory
        {
            get { return _entry.FullName.EndsWith("/", StringComparison.Ordinal) || _entry.FullName.EndsWith("\\", StringComparison.Ordinal); }
        }

        public bool IsFile
        {
            get { return !IsDirectory; }
        }

        public bool IsEncrypted
        {
            get { return _isEncrypted; }
        }

        public Stream Open()
        {
            if (_isEncrypted)
            {
                throw new NotSupportedException("Encrypted zip items can't be read here.");
            }

            return _entry.Open();
        }

        /// <summary>System.IO.Compression decrypts nothing: an item that is not encrypted opens whatever the password.</summary>
        public Stream Open(string password)
        {
            return Open();
        }

        internal Sys.ZipArchiveEntry Entry
        {
            get { return _entry; }
        }
    }
}
