// Stand-in for Rebex ZIP (Rebex.IO.Compression), which can't be had: how ZipArchive opens its file.
namespace Rebex.IO.Compression
{
    public enum ArchiveOpenMode
    {
        OmReadWrite
    }
}
