using System;
using System.Windows.Forms;
using System.Collections.Generic;
using ObroRo.CodeStatDataModel.Entities.Structures;

namespace ObroRo.CSS.CPRControls.CPRPeriodTable
{
    /// <summary>
    /// Wrapper of DataGridViewRow to support multi-column timestamping
    /// </summary>
    internal class CPRPeriodTableRow : ICPRPeriodTableRow
    {
        private readonly DataGridViewRow _associatedGridRow;

        private double _startTime;
        private double _endTime;

        // Stores the indexes of all currently read-only cells
        private readonly HashSet<int> _readOnlyCellIndexes = new HashSet<int>();

        public CPRPeriodTableRow(DataGridViewRow gridRow)
        {
            _associatedGridRow = gridRow;
        }

        /// <summary>
        /// Returns an empty string for an empty cell, the value's text otherwise (a TimeValue gives
        /// its DisplayTime), and null when there is no grid row. An out-of-range index throws here,
        /// unlike in SetValue.
        /// </summary>
        public object GetValue(int columnIndex)
        {
            if (_associatedGridRow != null)
            {
                if (_associatedGridRow.Cells[columnIndex].Value == null)
                {
                    return string.Empty;
                }

                return _associatedGridRow.Cells[columnIndex].Value.ToString();
            }

            return null;
        }

        public void SetValue(int columnIndex, object newValue)
        {
            if (_associatedGridRow != null)
            {
                // Out-of-range column indexes are ignored.
                if (columnIndex < 0 || columnIndex >= _associatedGridRow.Cells.Count)
                    return;

                DataGridViewCell associatedGridCell = _associatedGridRow.Cells[columnIndex];

                // Once a null has blanked a cell, later values for that column are ignored for
                // good.
                if (_readOnlyCellIndexes.Contains(columnIndex))
                    return;

                // A null value blanks the cell and records it as read-only.
                if (newValue == null)
                {
                    SetReadOnly(columnIndex);
                    associatedGridCell.Value = string.Empty;
                } 
                else if (newValue.GetType() == typeof(DateTime))
                {
                    var sortableTime = new TimeValue { Time = (DateTime)newValue };
                    associatedGridCell.ValueType = typeof(TimeValue);
                    associatedGridCell.Value = sortableTime;
                }
                else
                {
                    associatedGridCell.Value = newValue;
                }
            }
        }

        public DateTime GetNavigationPos(int columnIndex)
        {
            // A cell without a stored position yields default(DateTime), which is
            // DateTime.MinValue.
            if (_associatedGridRow != null && _associatedGridRow.Cells[columnIndex].Tag != null)
            {
                return (DateTime)_associatedGridRow.Cells[columnIndex].Tag;
            }

            return new DateTime();
        }

        public void SetNavigationPos(int columnIndex, DateTime newPosition)
        {
            if (_associatedGridRow != null)
            {
                _associatedGridRow.Cells[columnIndex].Tag = newPosition;
            }
        }

        public void SetTimeRange(double startTime, double endTime)
        {
            _startTime = startTime;
            _endTime = endTime;
        }

        public ReferencingEntityId StopEventId { get; set; }

        public object Tag { get; set; }

        public double StartTime
        {
            get { return _startTime; }
        }

        public double EndTime
        {
            get { return _endTime; }
        }

        /// <summary>
        /// Zero based index of the row
        /// </summary>
        public int Index
        {
            get { return _associatedGridRow.Index; }
        }

        /// <summary>
        /// Method to be used to make grid cells read-only
        /// </summary>
        private void SetReadOnly(int columnIndex)
        {
            // Saves the read-only property of the cell so that it can be restored
            _readOnlyCellIndexes.Add(columnIndex);

            // Makes the cell read-only
            _associatedGridRow.Cells[columnIndex].ReadOnly = true;
        }

        /// <summary>
        /// Method used to restore the read-only property of cells
        /// </summary>
        public void RestoreReadOnly()
        {
            // Restores all cell's read-only property
            foreach (int index in _readOnlyCellIndexes)
            {
                // Only ever sets read-only back to true. Indexes are never removed, so the set of
                // blocked cells only grows.
                _associatedGridRow.Cells[index].ReadOnly = true;
            }
        }
    }

    /// <summary>
    /// TimeValue class. Takes a DateTime and a displayTime string and stores them in Time and DisplayTime respectively
    /// </summary>
    internal class TimeValue
    {
        public DateTime Time;
        public string DisplayTime = "";

        public override string ToString()
        {
            return DisplayTime;
        }
    }
}
