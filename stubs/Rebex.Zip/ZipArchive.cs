// Stand-in for Rebex ZIP (Rebex.IO.Compression), which can't be had: a zip archive file, handed on to
// System.IO.Compression.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Sys = System.IO.Compression;

namespace Rebex.IO.Compression
{
    /// <summary>
    /// Wraps a read-only System.IO.Compression archive over a shared-read FileStream and builds one
    /// ZipItem per entry, each with an encryption bit read from the central directory, because the
    /// wrapped library neither reports nor decrypts encrypted entries. Nothing here writes, so
    /// Close ignores its save action and only disposes the archive and the stream.
    /// </summary>
    public class ZipArchive : IDisposable
    {
        private readonly FileStream _stream;
        private readonly Sys.ZipArchive _archive;
        private readonly List<ZipItem> _items;

        /// <summary>
        /// None of the members here writes to the archive, so the file is opened for reading whatever the mode.
        /// </summary>
        public ZipArchive(string archivePath, ArchiveOpenMode openMode)
        {
            FilePath = archivePath;
            _stream = new FileStream(archivePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            try
            {
                _archive = new Sys.ZipArchive(_stream, Sys.ZipArchiveMode.Read, true);
                var encrypted = ReadEncryptionFlags(_stream);
                _items = _archive.Entries.Select((e, i) => new ZipItem(e, i < encrypted.Count && encrypted[i])).ToList();
            }
            catch
            {
                _stream.Dispose();
                throw;
            }
        }

        public string FilePath { get; private set; }

        public void ExtractAll(string targetPath, ArchiveActionOnExistingFile actionOnExistingFile)
        {
            foreach (var item in _items)
            {
                // actionOnExistingFile is ignored. FileMode.Create replaces any file already
                // there, which is what Overwrite, the only value of the enum here, asks for.
                var destination = Path.Combine(targetPath, item.Path.Replace('\\', Path.DirectorySeparatorChar));
                if (item.IsDirectory)
                {
                    Directory.CreateDirectory(destination);
                    continue;
                }

                Directory.CreateDirectory(Path.GetDirectoryName(destination));
                using (var source = item.Open())
                using (var target = new FileStream(destination, FileMode.Create, FileAccess.Write))
                {
                    source.CopyTo(target);
                }

                File.SetLastWriteTime(destination, item.Entry.LastWriteTime.DateTime);
            }
        }

        public ZipItemCollection GetItems(string arcPathOrMask, ArchiveTraversalMode traversalMode)
        {
            return GetItems(arcPathOrMask, traversalMode, ArchiveItemTypes.File | ArchiveItemTypes.Directory | ArchiveItemTypes.Orphaned);
        }

        /// <summary>
        /// The mask is a folder path and a name with * and ? wildcards ("*", "data\*.xml"); names compare
        /// ignoring case.
        /// </summary>
        public ZipItemCollection GetItems(string arcPathOrMask, ArchiveTraversalMode traversalMode, ArchiveItemTypes itemTypes)
        {
            var mask = (arcPathOrMask ?? "*").Replace('/', '\\').Trim('\\');
            var split = mask.LastIndexOf('\\');
            var folder = split < 0 ? string.Empty : mask.Substring(0, split);
            var nameRegex = new Regex("^" + Regex.Escape(mask.Substring(split + 1)).Replace("\\*", ".*").Replace("\\?", ".") + "$",
                                      RegexOptions.IgnoreCase);
            var folders = new HashSet<string>(_items.Where(i => i.IsDirectory).Select(i => i.Path), StringComparer.OrdinalIgnoreCase);

            var result = new ZipItemCollection();
            foreach (var item in _items)
            {
                var itemFolder = GetFolder(item.Path);
                var inScope = traversalMode == ArchiveTraversalMode.FlatList
                    ? string.Equals(itemFolder, folder, StringComparison.OrdinalIgnoreCase)
                    : folder.Length == 0 || string.Equals(itemFolder, folder, StringComparison.OrdinalIgnoreCase)
                      || itemFolder.StartsWith(folder + "\\", StringComparison.OrdinalIgnoreCase);
                var isOrphaned = itemFolder.Length > 0 && !folders.Contains(itemFolder);
                var isWanted = (item.IsFile && (itemTypes & ArchiveItemTypes.File) != 0)
                               || (item.IsDirectory && (itemTypes & ArchiveItemTypes.Directory) != 0)
                               || (isOrphaned && (itemTypes & ArchiveItemTypes.Orphaned) != 0);
                if (inScope && isWanted && nameRegex.IsMatch(item.Name))
                {
                    result.Add(item);
                }
            }

            return result;
        }

        public void Close(ArchiveSaveAction saveAction)
        {
            Dispose();
        }

        public void Dispose()
        {
            _archive.Dispose();
            _stream.Dispose();
        }

        private static string GetFolder(string itemPath)
        {
            var split = itemPath.LastIndexOf('\\');
            return split < 0 ? string.Empty : itemPath.Substring(0, split);
        }

        /// <summary>
        /// Bit 0 of each central directory record's flags, in the order of the records (the order of
        /// System.IO.Compression's Entries): System.IO.Compression does not show it.
        /// </summary>
        private static List<bool> ReadEncryptionFlags(Stream stream)
        {
            var result = new List<bool>();
            var tailLength = (int)Math.Min(stream.Length, 0xFFFF + 22);
            var tail = new byte[tailLength];
            stream.Seek(-tailLength, SeekOrigin.End);
            ReadFully(stream, tail);

            var end = -1;
            for (var i = tailLength - 22; i >= 0 && end < 0; i--)
            {
                if (BitConverter.ToUInt32(tail, i) == 0x06054b50)
                {
                    end = i;
                }
            }

            if (end >= 0)
            {
                int count = BitConverter.ToUInt16(tail, end + 10);
                var directory = new byte[BitConverter.ToUInt32(tail, end + 12)];
                stream.Seek(BitConverter.ToUInt32(tail, end + 16), SeekOrigin.Begin);
                ReadFully(stream, directory);
                for (int i = 0, position = 0; i < count && position + 46 <= directory.Length; i++)
                {
                    result.Add((BitConverter.ToUInt16(directory, position + 8) & 1) != 0);
                    position += 46 + BitConverter.ToUInt16(directory, position + 28) + BitConverter.ToUInt16(directory, position + 30)
                                + BitConverter.ToUInt16(directory, position + 32);
                }
            }

            stream.Seek(0, SeekOrigin.Begin);
            return result;
        }

        private static void ReadFully(Stream stream, byte[] buffer)
        {
            var read = 0;
            int n;
            while (read < buffer.Length && (n = stream.Read(buffer, read, buffer.Length - read)) > 0)
            {
                read += n;
            }
        }
    }
}
