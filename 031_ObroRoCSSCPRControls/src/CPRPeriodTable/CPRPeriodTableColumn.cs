/*
 * Adapts a DataGridViewColumn to the ICPRPeriodTableColumn interface. Title, width, visibility and
 * index are forwarded to the grid column, while the read-only flag, the text-centering flag and
 * Tag are kept here. The read-only flag is stored so RestoreReadOnly can push it back onto the
 * grid column after other code has changed it. SetAutoComplete switches the cell template between
 * a plain text cell and an AutoCompleteCell backed by a SuggestionList.
 */
using System;
using System.Windows.Forms;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CSS.CPRControls.CPRPeriodTable.AutoCompleteGridCell;
using ObroRo.CSS.CPRControls.AutoSuggestion;

namespace ObroRo.CSS.CPRControls.CPRPeriodTable
{
    /// <summary>
    /// Extendsion of the DataGridViewColumn to support the column methods in the interface
    /// </summary>
    internal class CPRPeriodTableColumn : ICPRPeriodTableColumn
    {
        private readonly DataGridViewColumn _associatedGridColumn;
        private bool _readOnly;
        private bool _centerText = true;

        /// <summary>
        /// The grid column must not be null, because its ReadOnly value is read at once to seed the
        /// stored flag.
        /// </summary>
        public CPRPeriodTableColumn(DataGridViewColumn gridColumn)
        {
            _associatedGridColumn = gridColumn;
            _readOnly = _associatedGridColumn.ReadOnly;
        }

        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                _readOnly = value;
                // The new value is applied to the grid at once, so the stored flag and the column
                // agree after every set.
                RestoreReadOnly();
            }
        }

        public void RestoreReadOnly()
        {
            _associatedGridColumn.ReadOnly = _readOnly;
        }

        /// <summary>
        /// Both branches leave a template capped at 255 input characters. An existing
        /// AutoCompleteCell template is kept and only its suggestion list is replaced, each time
        /// with a new SuggestionList wrapping the given items.
        /// </summary>
        public void SetAutoComplete(ISelectionItemList autoCompleteList)
        {
            // No auto complete list specified; replace with standard text box to get 255 character allowance
            if (autoCompleteList == null)
            {
                _associatedGridColumn.CellTemplate = new DataGridViewTextBoxCell
                {
                    MaxInputLength = 255
                };
            } 
            else
            {
                if (!(_associatedGridColumn.CellTemplate is AutoCompleteCell))
                {
                    _associatedGridColumn.CellTemplate = new AutoCompleteCell
                    {
                        MaxInputLength = 255
                    };
                }

                (_associatedGridColumn.CellTemplate as AutoCompleteCell).AutoCompleteList = new SuggestionList(autoCompleteList);
            }
        }

        public string Title
        {
            get
            {
                return _associatedGridColumn.HeaderText;
            }
            set 
            {
                _associatedGridColumn.HeaderText = value;
            }
        }

        public bool CenterText
        {
            get
            {
                return _centerText;
            }

            set
            {
                if (value == _centerText)
                    return;

                _centerText = value;
                // Only the rows present now are realigned, and the column must belong to a
                // DataGridView or this throws. True gives MiddleCenter and false gives MiddleLeft.
                foreach (DataGridViewRow row in _associatedGridColumn.DataGridView.Rows)
                {
                    row.Cells[_associatedGridColumn.Index].Style.Alignment = _centerText ?
                        DataGridViewContentAlignment.MiddleCenter :
                        DataGridViewContentAlignment.MiddleLeft;
                }
            }
        }

        public int Width
        {
            get
            {
                return _associatedGridColumn.Width;
            }
            set
            {
                _associatedGridColumn.Width = value;
            }
        }

        public int Index
        {
            get { return _associatedGridColumn.Index; }
        }

        /// <summary>
        /// Kept on this wrapper, not in the grid column's own Tag.
        /// </summary>
        public object Tag { get; set; }

        public bool Visible
        {
            get
            {
                return _associatedGridColumn.Visible;
            }
            set
            {
                _associatedGridColumn.Visible = value;
            }
        }
    }
}
