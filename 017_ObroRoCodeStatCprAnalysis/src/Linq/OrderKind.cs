using System.Collections.Generic;

namespace ObroRo.CodeStat.CprAnalysis.Linq
{
    /// <summary>
    /// List order kind
    /// </summary>
    public enum OrderKind
    {
        /// <summary>
        /// Ascending order
        /// </summary>
        Asc,

        /// <summary>
        /// Descending order
        /// </summary>
        Desc
    }
}
