using System.IO;

namespace ObroRo.CSS.ToolBox.FileCache
{
    /// <summary>
    /// A consumer's hold on a file in the file cache.
    /// </summary>
    public interface ICachedFileReference : ICachedItemReference
    {
        FileInfo File { get; }
    }
}
