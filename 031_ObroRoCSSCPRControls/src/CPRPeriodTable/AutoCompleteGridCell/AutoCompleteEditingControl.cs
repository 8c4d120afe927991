using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ObroRo.CSS.CPRControls.AutoSuggestion;

namespace ObroRo.CSS.CPRControls.CPRPeriodTable.AutoCompleteGridCell
{
  /// <summary> Represents an item of predefined AutoComplete shortcuts </summary>
  internal class AutoCompleteShortcutItem
  {
    private string _label = string.Empty;
    private AutoCompleteShortcut _shortcut;

    /// <summary> Item's label </summary>
    public string Label
    {
      get { return _label; }
      set { _label = value; }
    }

    /// <summary> Item's AutoComplete shortcut </summary>
    public AutoCompleteShortcut Shortcut
    {
      get { return _shortcut; }
      set { _shortcut = value; }
    }

    /// <summary>
    /// Returns the Label as it's string representation
    /// </summary>
    public override string ToString()
    {
      // Lists and combo boxes show an item through ToString, so the label is what appears.
      return _label;
    }
  }

  /// <summary> Sample implementation of AutoCompleteComboBox control </summary>
  internal class AutoCompleteEditingControl : AutoCompleteComboBox, IDataGridViewEditingControl
  {
    private bool _valueChanged;
    private DataGridView _dataGridView = null;
    /// <summary>
    /// -1 until the grid assigns the row being edited.
    /// </summary>
    private int _rowIndex = -1;

    /// <summary> Represents a default instance of the class </summary>
    public AutoCompleteEditingControl()
    {
      // Every text change marks the cell dirty, so EditingControlDataGridView must be set before
      // Text changes.
      TextChanged += AutoCompleteEditingControlTextChanged;
      FlatStyle = FlatStyle.Flat;
      DropDownHeight = 300;
      base.Cursor = Cursors.Default;
    }

    private void AutoCompleteEditingControlTextChanged(object sender, EventArgs e)
    {
      _valueChanged = true;
      _dataGridView.NotifyCurrentCellDirty(true);
    }

    #region IDataGridViewEditingControl

    /// <summary> Gets or sets cell's contents </summary>
    public object EditingControlFormattedValue
    {
      // Read back trimmed; a non-string value becomes null text.
      get { return Text.Trim(); }
      set { Text = value as string; }
    }

    /// <summary> Retrieves the formatted value of the cell </summary>
    public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
    {
      return EditingControlFormattedValue;
    }

    /// <summary> Applies the current cell's style to the editing panel </summary>
    public void ApplyCellStyleToEditingControl(DataGridViewCellStyle newStyle)
    {
      // Only font and colours come from the cell style.
      Font = newStyle.Font;
      ForeColor = newStyle.ForeColor;
      BackColor = newStyle.BackColor;
    }

    /// <summary> Gets or sets row index of the cell we're editing </summary>
    public int EditingControlRowIndex
    {
      get { return _rowIndex; }
      set { _rowIndex = value; }
    }

    /// <summary> Defines if DataGridView should handle cell keys </summary>
    public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
    {
      // Left/Right go to the grid only with no selection and the caret at either end, so focus
      // moves between cells; otherwise the combo box keeps them.
      switch (key & Keys.KeyCode)
      {
        case Keys.Left:
        case Keys.Right:
          // If the end of the selection is at the end of the string,
          // we want DataGridView to have the arrow key,
          // so that focus will cycle between the cells.
          if (SelectionLength == 0)
          {
            if (SelectionStart == 0 || SelectionStart == Text.Length)
            {
              return false;
            }
          }
          return true;
        case Keys.End:
        case Keys.Home:
          // Home and End always stay with the combo box.
          return true;
        default:
          // Other keys stay with the combo box only when the grid doesn't want them.
          return !dataGridViewWantsInputKey;
      }
    }

    /// <summary> Prepares the editing panel to be edited </summary>
    public void PrepareEditingControlForEdit(bool selectAll)
    {
      // Without selectAll the current caret and selection are left as they are.
      if (selectAll)
      {
        SelectAll();
      }
    }

    /// <summary> Determines if cell content position is changed after value change </summary>
    public bool RepositionEditingControlOnValueChange
    {
      // The cell keeps its position when the value changes.
      get { return false; }
    }

    /// <summary> Gets or sets the DataGridView that contains the cell </summary>
    public DataGridView EditingControlDataGridView
    {
      get { return _dataGridView; }
      set { _dataGridView = value; }
    }

    /// <summary> Gets or sets cell's value state </summary>
    public bool EditingControlValueChanged
    {
      get { return _valueChanged; }
      set { _valueChanged = value; }
    }

    /// <summary> Gets the cursor for mouse pointer over the editing panel hosting a cell </summary>
    public Cursor EditingPanelCursor
    {
      get { return Cursor; }
    }

    #endregion IDataGridViewEditingControl
  }
}
