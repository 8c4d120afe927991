using System;
using System.IO;

namespace ObroRo.CSS.ToolBox
{
    public static class FileHelper
    {
        /// <summary>
        /// Copies file to new with given attributes.
        /// </summary>
        /// <param name="source">The source file info.</param>
        /// <param name="destFileName">Name of the dest file.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        /// <param name="newAttributes">Attributes to set on the copied file.</param>
        /// <returns></returns>
        public static FileInfo CopyToWithoutAttributes(this FileInfo source,
         string destFileName, bool overwrite, FileAttributes newAttributes = FileAttributes.Normal)
        {
            var newFile = source.CopyTo(destFileName, overwrite);
            // Attributes are set after the copy, replacing whatever the source had, such as
            // ReadOnly or Hidden. With the default Normal, all of them are cleared.
            newFile.Attributes = newAttributes;
            return newFile;
        }

        /// <summary>
        /// Path-based form of CopyToWithoutAttributes. It throws if the source file does not exist.
        /// </summary>
        public static void CopyWithoutAttributes(string sourceFileName, string destFileName, bool overwrite,
            FileAttributes newAttributes = FileAttributes.Normal)
        {
            var fileInfo = new FileInfo(sourceFileName);
            fileInfo.CopyToWithoutAttributes(destFileName, overwrite, newAttributes);
        }
    }
}
