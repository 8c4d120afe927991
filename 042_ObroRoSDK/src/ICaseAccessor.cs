using System;
using System.IO;
using System.Runtime.InteropServices;
using ObroRo.SDK.CaseModel;

namespace ObroRo.SDK
{
    /// <summary>
    /// Provides access to the SequenceCAP file.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("4352195A-BB6F-43C1-9DBC-38228AF5837F")]
    public interface ICaseAccessor : IDisposable
    {
        /// <summary>
        /// Gets an interface to access a set of case information.
        /// </summary>
        ICase Case { get; }

        /// <summary>
        /// Save file with saving original file name.
        /// </summary>
        void Save();

        /// <summary>
        ///  Save file WITHOUT saving original file name.
        /// </summary>
        /// <param name="filePath">The full path to the new file.</param>
        /// <param name="overwriteIfExists">Overwrite file if exists.</param>
        void SaveCopy(string filePath, bool overwriteIfExists);

        /// <summary>
        /// Save file WITHOUT saving original file name.
        /// </summary>
        /// <param name="file">The new file.</param>
        /// <param name="overwriteIfExists">Overwrite file if exists.</param>
        void SaveCopy(FileInfo file, bool overwriteIfExists);
    }
}
