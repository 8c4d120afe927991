using System;
using System.Runtime.InteropServices;

namespace ObroRo.SDK
{
    /// <summary>
    /// Provides access to SequenceCAP files.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("418A8EB9-2354-421B-91AC-EFF79B8CE3BB")]
    public interface ICaseMerge
    {
        /// <summary>
        /// Try merge two case files.
        /// </summary>
        /// <param name="case1Path"> Case1Path.</param>
        /// <param name="case2Path"> Case2Path.</param>
        /// <param name="resolveOption">Merge policy.</param>
        /// <param name="outputCasePath">Output case path</param>
        /// <returns>Success or false.</returns>
        bool TryMergeFiles(String case1Path, String case2Path, MergeConflictResolutionPolicy resolveOption, String outputCasePath);
    }
}
