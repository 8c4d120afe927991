// Stand-in for Rebex ZIP (Rebex.IO.Compression), which can't be had: what ZipArchive.Close does with changes.
namespace Rebex.IO.Compression
{
    public enum ArchiveSaveAction
    {
        Save
    }
}
