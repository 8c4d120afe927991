// Stand-in for Rebex ZIP (Rebex.IO.Compression), which can't be had: what extracting does with a file already there.
namespace Rebex.IO.Compression
{
    public enum ArchiveActionOnExistingFile
    {
        Overwrite
    }
}
