// Stand-in for Rebex ZIP (Rebex.IO.Compression), which can't be had: how GetItems walks the archive.
namespace Rebex.IO.Compression
{
    public enum ArchiveTraversalMode
    {
        /// <summary>Items of the mask's own folder only.</summary>
        FlatList,

        /// <summary>Items of the mask's folder and of all folders below it.</summary>
        Recursively,

        /// <summary>The mask's name part matches items at any depth below the mask's folder.</summary>
        MultipleItemMask
    }
}
