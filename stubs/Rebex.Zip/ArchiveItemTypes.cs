// Stand-in for Rebex ZIP (Rebex.IO.Compression), which can't be had: kinds of archive items GetItems returns.
using System;

namespace Rebex.IO.Compression
{
    [Flags]
    public enum ArchiveItemTypes
    {
        File = 1,
        Directory = 2,

        /// <summary>Items whose folder has no entry of its own in the archive.</summary>
        Orphaned = 4
    }
}
