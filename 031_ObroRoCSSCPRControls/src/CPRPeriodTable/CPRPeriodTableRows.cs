/*
 * Keeps compression period table rows in an ArrayList and exposes them as a COM-visible
 * collection, where DispId -4 marks the enumerator, 0 the default Item member and 1 Count. Callers
 * fill it with AddItem and empty it with Clear.
 */
using System.Collections;
using System.Runtime.InteropServices;
using JetBrains.Annotations;

namespace ObroRo.CSS.CPRControls.CPRPeriodTable
{
    /// <summary>
    /// Describes rows of the compression period table
    /// </summary>
    public class CPRPeriodTableRows : ICPRPeriodTableRows
    {
        [DispId(-4)]
        [NotNull]
        public IEnumerator GetEnumerator()
        {
            return _rows.GetEnumerator();
        }

        [DispId(1)]
        public int Count
        {
            get
            {
                return _rows.Count;
            }
        }

        [DispId(0)]
        [NotNull]
        public ICPRPeriodTableRow Item(int idx)
        {
            // The cast needs every stored entry to implement ICPRPeriodTableRow, and an index
            // outside 0 to Count-1 makes ArrayList throw.
            return (ICPRPeriodTableRow)_rows[idx];
        }


        public void Clear()
        {
            _rows.Clear();
        }

        public void AddItem(ICPRPeriodTableRow row)
        {
            _rows.Add(row);
        }

        private readonly ArrayList _rows = new ArrayList();

    }
}
