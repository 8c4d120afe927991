/*
 * Exposes a set of SdkFile objects as a read-only ISdkFileSet of ISdkFile, handing the set to the
 * ReadOnlySet base.
 */
using System.Collections;
using System.Collections.Generic;
using ObroRo.CSS.ToolBox.Collections;

namespace ObroRo.SDK.Integration
{
    /// <summary>
    ///     Represents read-only collection of SdkFiles
    /// </summary>
    internal class ReadOnlySdkFileSet : ReadOnlySet<ISdkFile, SdkFile>, ISdkFileSet
    {
        #region ctor

        public ReadOnlySdkFileSet(ISet<SdkFile> set)
            : base(set)
        {
        }

        #endregion

        #region IEnumerable<ISdkFile> Members

        /// <summary>
        /// Forwards to the base generic enumerator.
        /// </summary>
        IEnumerator ISdkFileSet.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
