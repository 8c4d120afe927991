/*
 * Keeps period table columns in an ArrayList and exposes them as a COM-visible collection, where
 * DispId -4 marks the enumerator, 0 the default Item member and 1 Count. Callers fill it with
 * AddItem and empty it with Clear.
 */
using System.Collections;
using System.Runtime.InteropServices;
using JetBrains.Annotations;

namespace ObroRo.CSS.CPRControls.CPRPeriodTable
{
    internal class CPRPeriodTableColumns : ICPRPeriodTableColumns
    {
        [DispId(-4)]
        [NotNull]
        public IEnumerator GetEnumerator()
        {
            return _columns.GetEnumerator();
        }

        [DispId(1)]
        public int Count
        {
            get
            {
                return _columns.Count;
            }
        }

        [DispId(0)]
        [NotNull]
        public ICPRPeriodTableColumn Item(int idx)
        {
            // The cast needs every stored entry to implement ICPRPeriodTableColumn, and an index
            // outside 0 to Count-1 makes ArrayList throw.
            return (ICPRPeriodTableColumn)_columns[idx];
        }

        public void Clear()
        {
            _columns.Clear();
        }

        public void AddItem(ICPRPeriodTableColumn column)
        {
            _columns.Add(column);
        }

        private readonly ArrayList _columns = new ArrayList();
    }
}
