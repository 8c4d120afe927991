using System;
using System.Windows.Forms;
using ObroRo.CSS.CPRControls.AutoSuggestion;

namespace ObroRo.CSS.CPRControls.CPRPeriodTable.AutoCompleteGridCell
{
    /// <summary>
    /// This class represents a text cell in a datagridview control
    /// and adds autocomplete functionality using an explicitly set
    /// list of matching target values.
    /// </summary>
    internal class AutoCompleteCell : DataGridViewTextBoxCell
    {
        private int _maxInputLength = Int16.MaxValue;
        private ISuggestionList _autoCompleteList;

        public ISuggestionList AutoCompleteList
        {
            get
            {
                return _autoCompleteList;
            }
            set
            {
                _autoCompleteList = value;
            }
        }

        /// <summary>
        /// Backed by its own field so Clone can carry the limit over to copies.
        /// </summary>
        public override int MaxInputLength
        {
            get { return _maxInputLength; }
            set { _maxInputLength = value; }
        }

        // Overriden to ensure the current editing control is an AutoCompleteEditingControl
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue,
            DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            var ctl = DataGridView.EditingControl;
            // A value that is not a string gives the editor no text.
            ctl.Text = Value as string;
            // The list and the length are passed only to an AutoCompleteEditingControl. Any other
            // editor keeps its own settings.
            if (ctl is AutoCompleteEditingControl)
            {
                ((AutoCompleteEditingControl)ctl).AutoCompleteList = _autoCompleteList;
                ((AutoCompleteEditingControl)ctl).MaxLength = _maxInputLength;
            }
        }

        // Used to tell the grid what editing control to use
        public override Type EditType
        {
            get
            {
                return typeof(AutoCompleteEditingControl);
            }
        }

        // This method is overridden to support copying the autocomplete list
        // and MaxInputLength to new cell instances when cells are copied.
        public override object Clone()
        {
            var cell = (AutoCompleteCell)base.Clone();
            // Copies share the same suggestion list object.
            cell._autoCompleteList = this._autoCompleteList;
            cell._maxInputLength = this._maxInputLength;
            return cell;
        }
    }

}
