using System.Collections.Generic;

using ObroRo.CodeStatDataAccess.Abstract;

namespace ObroRo.CodeStatDataAccess
{
    /// <summary>
    /// Template of a list of all databases available on a database server.
    /// </summary>
    public class DatabaseList : List<IDatabaseEntity>, IDatabaseList
    {
        #region IDatabaseList Members

        /// <summary>
        /// The explicit implementation routes the non-generic enumerator to List's own, so both
        /// interfaces enumerate the same items in the same order.
        /// </summary>
        System.Collections.IEnumerator IDatabaseList.GetEnumerator()
        {
            return ((System.Collections.IEnumerable)this).GetEnumerator();
        }

        #endregion
    }
}
