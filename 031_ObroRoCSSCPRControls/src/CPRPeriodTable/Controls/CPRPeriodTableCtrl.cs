/*
 * A Windows Forms user control, also registered as a COM class, that shows period data as a table:
 * a DataGridView plus a title label, with a context menu for copying and selecting. AddColumn and
 * AddRow store a CPRPeriodTableColumn or CPRPeriodTableRow wrapper in each grid column's or row's
 * Tag, and Columns, Rows, FindColumnByTag, ReadOnly and the event handlers read those Tags back.
 * The control sizes itself to its content: column width changes set Width, and UpdateHeight sets
 * Height from the header, the visible rows and the title, raising Resized on each change.
 * TopVisibleRow and VisibleRowCount pick a window of rows to show; CalculateVisibleRows and
 * CalculateRequiredHeight show every row to measure, then restore that window. Cells typed
 * TimeValue get their DisplayTime rewritten whenever BOSDate, TimeAdjustment or TimeDisplayMode is
 * set or a cell value changes, and clicking one raises Navigate.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using ObroRo.CSS.CPRControls.Resources;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CSS.CPRControls.CPRPeriodTable.Controls
{
    using System.Runtime.InteropServices;
    using ToolBox;

    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("6C8BABCF-83C8-43B9-A15E-C929A51F35AF")]
    [ProgId("RS10v1CPRControls.CPRPeriodTable")]
    [ComSourceInterfaces(typeof(ICPRPeriodTableEvents))]
    [ComVisible(true)]
    public partial class CPRPeriodTableCtrl : UserControl, ICPRPeriodTable, IPrintManagementMultipage, IPrintManagement, IPrintObject
    {
        // Used to adjust the row borders widths in the output. 
        private const int GridTopBorderWidth = 0;
        /// <summary>
        /// Subtracted from the available height in CalculateVisibleRows; at zero it changes
        /// nothing.
        /// </summary>
        private const int GridBottomBorderWidth = 0;
        private const int GridLeftBorderWidth = 0;
        private const int GridRightBorderWidth = 1;

        /// <summary>
        /// Added to each TimeValue's Time in actual-time mode. It is held as a TimeSpan and exposed
        /// to callers in days through TimeAdjustment; it starts at zero.
        /// </summary>
        private TimeSpan _timeAdjustment = TimeSpan.FromTicks(0);
        /// <summary>
        /// Default mode, so time cells show clock time plus _timeAdjustment until TimeDisplayMode
        /// is set.
        /// </summary>
        private DisplayTimeMode _timeDisplayMode = DisplayTimeMode.DisplayTimeActualTime;
        
        /// <param name="position">Position that was clicked.</param>
        public delegate void NavigateDelegate(DateTime position);
        /// <summary>
        /// Raised through OnResized after OnColumnWidthChanged changes Width or UpdateHeight
        /// changes Height.
        /// </summary>
        public delegate void ResizedDelegate();
        /// <param name="cprPeriodTableRow">This parameter cannot be named 'row' because of a bug in the COM wrapper generator</param>
        /// <param name="cprPeriodTableColumn">This parameter cannot be named 'column' because of a bug in the COM wrapper generator</param>
        public delegate void ValueChangedDelegate(Object cprPeriodTableRow, Object cprPeriodTableColumn);
        
        /// <summary>
        /// Raised from OnDataGridViewCellValueChanged with the row and column wrappers of the
        /// changed cell, after that cell's time text has been refreshed.
        /// </summary>
        public event ValueChangedDelegate ValueChanged;
        /// <summary>
        /// Raised from OnCellClick with the raw Time of a clicked TimeValue cell; neither the
        /// adjustment nor BOSDate is applied.
        /// </summary>
        public event NavigateDelegate Navigate;
        public event ResizedDelegate Resized;

        public CPRPeriodTableCtrl()
        {
            InitializeComponent();

            // The title is made 5 pixels taller after the designer layout; UpdateHeight and both
            // Calculate methods add lblTitle.Height, so this extra space is counted in every
            // height.
            lblTitle.Height += 5;

            float fontSize; 
            // Parsed with the invariant culture so a value such as "9.5" reads the same under any
            // locale; if parsing fails, the designer's header font stays.
            if (float.TryParse(Localization.CPRPeriodReportHeaderFontSize, NumberStyles.Float, CultureInfo.InvariantCulture, out fontSize))
            {
                Font oldFonts = dataGridView.ColumnHeadersDefaultCellStyle.Font;
                // Only the size changes; the header font keeps its family and style.
                dataGridView.ColumnHeadersDefaultCellStyle.Font = new Font(oldFonts.FontFamily, fontSize,oldFonts.Style);
            }
        }

        #region COM-Helpers

        /// <summary>
        /// ComRegisterFunction makes this run when the assembly is registered for COM; the work is
        /// passed to ActiveXHelper along with this assembly.
        /// </summary>
        [ComRegisterFunction]
        public static void RegisterClass(string key)
        {
            ActiveXHelper.RegisterClass(key, System.Reflection.Assembly.GetExecutingAssembly());
        }

        [ComUnregisterFunction]
        public static void UnregisterClass(string key)
        {
            ActiveXHelper.UnregisterClass(key);
        }
        #endregion

        #region Event helpers
        /// <summary>
        /// Each helper checks for subscribers first, because invoking an event that has none would
        /// throw on the null delegate.
        /// </summary>
        internal void OnValueChanged(ICPRPeriodTableRow row, ICPRPeriodTableColumn column)
        {
            if (ValueChanged != null)
            {
                ValueChanged(row, column);
            }
        }

        internal void OnNavigate(DateTime position)
        {
            if (Navigate != null)
            {
                Navigate(position);
            }
        }

        internal void OnResized()
        {
            if (Resized != null)
            {
                Resized();
            }
        }
        #endregion

        #region ICPRPeriodTable Members

        /// <summary>
        /// Every grid column must come from here: the wrapper placed in Tag is cast back by
        /// Columns, FindColumnByTag, AddRow, ReadOnly and the value-changed handler.
        /// </summary>
        public ICPRPeriodTableColumn AddColumn()
        {
            DataGridViewColumn gridColumn = new DataGridViewColumn();
            CPRPeriodTableColumn tableColumn = new CPRPeriodTableColumn(gridColumn);

            gridColumn.Tag = tableColumn;

            DataGridViewTextBoxCell textBoxCell = new DataGridViewTextBoxCell();
            // Typed input in this column's cells is capped at 255 characters.
            textBoxCell.MaxInputLength = 255;

            gridColumn.CellTemplate = textBoxCell;

            dataGridView.Columns.Add(gridColumn);
            // The header height is auto-sized, so a new column can change it and the control's
            // Height.
            UpdateHeight();                        
            return tableColumn;
        }

        public ICPRPeriodTableColumns Columns
        {
            get
            {
                // A new collection is built on every read, listing each column's wrapper in the
                // grid's column order.
                CPRPeriodTableColumns columns = new CPRPeriodTableColumns();
                foreach (DataGridViewColumn column in dataGridView.Columns)
                {
                    columns.AddItem((ICPRPeriodTableColumn)column.Tag);
                }
                return columns;
            }
        }

        public ICPRPeriodTableColumn FindColumnByTag(object tag)
        {           
            // Matches on the wrapper's own Tag, not the grid column's Tag, and returns null when
            // no column matches. Every grid column is expected to hold a wrapper.
            return
               dataGridView.Columns.Cast<DataGridViewColumn>()
               .Select(dgvColumn => (ICPRPeriodTableColumn)dgvColumn.Tag)
               .FirstOrDefault(col => col.Tag != null && col.Tag.Equals(tag));
        }
        
        public bool ReadOnly
        {
            get { return dataGridView.ReadOnly; }
            set 
            { 
                // Turning read-only on only sets the grid flag. Turning it off then asks each
                // column wrapper, and after that each row wrapper, to RestoreReadOnly; columns or
                // rows without a wrapper are skipped.
                dataGridView.ReadOnly = value;

                if (!value)
                {
                    foreach (DataGridViewColumn dataColumn in dataGridView.Columns)
                    {
                        CPRPeriodTableColumn column = dataColumn.Tag as CPRPeriodTableColumn;
                        if (column != null)
                        {
                            column.RestoreReadOnly();
                        }
                    }

                    foreach (DataGridViewRow dataRow in dataGridView.Rows)
                    {
                        CPRPeriodTableRow row = dataRow.Tag as CPRPeriodTableRow;
                        if (row != null)
                        {
                            row.RestoreReadOnly();
                        }
                    }
                }

            }
        }

        public ICPRPeriodTableRow AddRow()
        {

            // Rows.Add raises RowsAdded, so OnRowsAdded recomputes the visible window before the
            // wrapper is attached below.
            int index = dataGridView.Rows.Add();
            DataGridViewRow gridRow = dataGridView.Rows[index];
            CPRPeriodTableRow tableRow = new CPRPeriodTableRow(gridRow);

            gridRow.Tag = tableRow;

            foreach (DataGridViewColumn gridColumn in dataGridView.Columns)
            {
                ICPRPeriodTableColumn column = gridColumn.Tag as CPRPeriodTableColumn;
                // Columns whose wrapper has CenterText false get left-aligned cells; the rest keep
                // the MiddleCenter default. The alignment is fixed when the row is added, so
                // changing CenterText later leaves existing rows as they are.
                if (column != null && !column.CenterText)
                {
                    gridRow.Cells[gridColumn.Index].Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                }
            }

            return tableRow;
        }

        public ICPRPeriodTableRows Rows
        {
            get
            {
                // Like Columns, this builds a new collection on each read, casting each row's Tag
                // to its wrapper.
                CPRPeriodTableRows rows = new CPRPeriodTableRows();
                for (int index = 0; index < dataGridView.Rows.Count; index++)
                {
                    DataGridViewRow gridRow = dataGridView.Rows[index];
                    rows.AddItem((ICPRPeriodTableRow)gridRow.Tag);
                }
                return rows;
            }
        }

        /// <summary>
        /// Colors cross the COM boundary as OLE color integers, converted with ColorTranslator. The
        /// getter reads the control's BackColor; the setter pushes the color to the grid background
        /// and all four cell styles so they match.
        /// </summary>
        public int BackgroundColor
        {
            get { return ColorTranslator.ToOle(BackColor); }
            set 
            {
                BackColor = ColorTranslator.FromOle(value); 
                dataGridView.BackgroundColor = BackColor;

                dataGridView.DefaultCellStyle.BackColor = BackColor;

                dataGridView.ColumnHeadersDefaultCellStyle.BackColor = BackColor;
                dataGridView.RowsDefaultCellStyle.BackColor = BackColor;
                dataGridView.RowHeadersDefaultCellStyle.BackColor = BackColor;
                
            }
        }

        /// <summary>
        /// The setter also sets GridColor, so grid lines take the text color.
        /// </summary>
        public int ForegroundColor
        {
            get { return ColorTranslator.ToOle(ForeColor); }
            set 
            { 
                ForeColor = ColorTranslator.FromOle(value);
                dataGridView.ForeColor = ForeColor;
                
                dataGridView.GridColor = ForeColor;

                dataGridView.DefaultCellStyle.ForeColor = ForeColor;
                dataGridView.ColumnHeadersDefaultCellStyle.ForeColor = ForeColor;
                dataGridView.RowsDefaultCellStyle.ForeColor = ForeColor;
                dataGridView.RowHeadersDefaultCellStyle.ForeColor = ForeColor;
            }
        }

        /// <summary>
        /// The getter reads only DefaultCellStyle; the setter writes all four styles, so they stay
        /// equal as long as they are changed through this property.
        /// </summary>
        public int SelectionBackColor
        {
            get { return ColorTranslator.ToOle(dataGridView.DefaultCellStyle.SelectionBackColor); }
            set 
            { 
                Color color = ColorTranslator.FromOle(value);
                dataGridView.DefaultCellStyle.SelectionBackColor = color;

                dataGridView.ColumnHeadersDefaultCellStyle.SelectionBackColor = color;
                dataGridView.RowsDefaultCellStyle.SelectionBackColor = color;
                dataGridView.RowHeadersDefaultCellStyle.SelectionBackColor = color;
            }
        }

        public int SelectionForeColor
        {
            get { return ColorTranslator.ToOle(dataGridView.DefaultCellStyle.SelectionForeColor); }
            set 
            { 
                Color color = ColorTranslator.FromOle(value);
                dataGridView.DefaultCellStyle.SelectionForeColor = color;

                dataGridView.ColumnHeadersDefaultCellStyle.SelectionForeColor = color;
                dataGridView.RowsDefaultCellStyle.SelectionForeColor = color;
                dataGridView.RowHeadersDefaultCellStyle.SelectionForeColor = color;
            }
        }

        /// <summary>
        /// Index of the first row inside the visible window; OnRowsAdded also rewrites it.
        /// </summary>
        private int _topVisibleRow;
        public int TopVisibleRow 
        {
            get
            {
                return _topVisibleRow;
            } 
            set
            {
                // Negative values are ignored. No upper bound is checked: a start past the last
                // row hides every row.
                if (value < 0)
                {
                    return;
                }

                _topVisibleRow = value;
                UpdateRowsVisibility();
            }
        }

        /// <summary>
        /// Number of rows in the visible window. UpdateRowsVisibility shortens it when the window
        /// runs past the last row, and OnRowsAdded recomputes it.
        /// </summary>
        private int _visibleRowCount;
        public int VisibleRowCount 
        {
            get
            {
                return _visibleRowCount;
            }
            set
            {
                if (value < 0)
                {
                    return;
                }

                _visibleRowCount = value;
                UpdateRowsVisibility();
            }
        }

        /// <summary>
        /// Reference point for elapsed-time mode: a cell shows its Time minus this value.
        /// </summary>
        DateTime _bosDate;
        public DateTime BOSDate 
        {
            get
            {
                return _bosDate;
            }
            set
            {
                _bosDate = value;
                UpdateTimes();
            }
        }

        /// <summary>
        /// Exposed as a double of days; for example 0.5 adds twelve hours to every time shown in
        /// actual-time mode.
        /// </summary>
        public double TimeAdjustment
        {
            get
            {
                return _timeAdjustment.TotalDays;
            }
            set
            {
                _timeAdjustment = TimeSpan.FromDays(value);
                UpdateTimes();
            }
        }

        public DisplayTimeMode TimeDisplayMode
        {
            get
            {
                return _timeDisplayMode;
            }
            set
            {
                // Every time cell is rewritten at once, including cells in hidden rows.
                _timeDisplayMode = value;
                UpdateTimes();
            }
        }

        public string Title
        {
            get
            {
                return lblTitle.Text;
            }
            set
            {
                lblTitle.Text = value;
            }
        }

        /// <summary>
        /// Delete all columns
        /// </summary>
        public void DeleteColumns()
        {
            // Only columns are removed; UpdateHeight is not called here.
            dataGridView.Columns.Clear();
        }

        /// <summary>
        /// Shows exactly the rows whose index falls in [_topVisibleRow, _topVisibleRow +
        /// _visibleRowCount). With top 3, count 4 and five rows, rows 3 and 4 are shown and the
        /// count is cut to 5 - 3 = 2. UpdateHeight then fits the control to the rows shown.
        /// </summary>
        private void UpdateRowsVisibility()
        {
            for (int index = 0; index < dataGridView.Rows.Count; index++)
            {
                dataGridView.Rows[index].Visible = (index >= _topVisibleRow && index < _topVisibleRow + _visibleRowCount);
            }

            if (_topVisibleRow + _visibleRowCount > dataGridView.Rows.Count)
            {
                _visibleRowCount = dataGridView.Rows.Count - _topVisibleRow;
            }

            UpdateHeight();

        }

        private void UpdateTimes()
        {
            // Make sure that that data in all cells that contains a TimeValue
            // is updated to currect setting.
            foreach (DataGridViewRow gridRow in dataGridView.Rows)
            {
                foreach (DataGridViewCell gridCell in gridRow.Cells)
                {
                    UpdateCellTime(gridCell);
                }
            }
        }

        /// <summary>
        /// Only DisplayTime is rewritten and Time is left as it is, so switching modes or
        /// adjustments can be repeated. Clock mode adds the time adjustment. DisplayTimeElapsedTime ignores
        /// the adjustment and measures from BOSDate, so a Time of 10:05:00 with BOSDate 10:00:00
        /// shows five minutes. Any other mode leaves DisplayTime unchanged.
        /// </summary>
        private void UpdateCellTime(DataGridViewCell cell)
        {
            // Tests the cell's declared ValueType, not the runtime type of its Value. Only
            // DisplayTime on the TimeValue object is assigned; the cell's Value itself is not
            // reassigned.
            if (cell.ValueType == typeof(TimeValue))
            {
                TimeValue timeValue = (TimeValue)cell.Value;
                switch (_timeDisplayMode)
                {
                    case DisplayTimeMode.DisplayTimeActualTime:
                        {
                            timeValue.DisplayTime = TimeUtils.TimeToString(timeValue.Time + _timeAdjustment);
                            break;
                        }
                    case DisplayTimeMode.DisplayTimeElapsedTime:
                        {
                            TimeSpan t = timeValue.Time - _bosDate;
                            timeValue.DisplayTime = TimeUtils.TimeSpanToString(t);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Returns how many rows, starting at topVisibleRow, fit in the given height once the
        /// bottom border, column header and title are taken off. With 200 available, a 20 header
        /// and a 25 title, 155 is left; with 30-pixel rows five fit (5 left) and the sixth would go
        /// to -25, so 5 is returned. A row that leaves exactly 0 still counts.
        /// </summary>
        public int CalculateVisibleRows(int topVisibleRow, int heightInDeviceUnits)
        {
            // Make all rows visible          
            foreach (DataGridViewRow gridRow in dataGridView.Rows)
            {
                // Every row is shown while measuring. UpdateRowsVisibility afterwards restores the
                // TopVisibleRow/VisibleRowCount window and reruns UpdateHeight, which can raise
                // Resized.
                gridRow.Visible = true;
            }

            heightInDeviceUnits -= GridBottomBorderWidth;
            heightInDeviceUnits -= dataGridView.ColumnHeadersHeight;
            heightInDeviceUnits -= lblTitle.Height;
            int rowsHeight = 0;
            int rowCount;
            for (rowCount = 0; topVisibleRow + rowCount < dataGridView.Rows.Count; rowCount++)
            {
                heightInDeviceUnits -= dataGridView.Rows[topVisibleRow + rowCount].Height;
                if (heightInDeviceUnits < 0)
                {   // It did not fit, break the loop
                    break;
                }
                rowsHeight += dataGridView.Rows[topVisibleRow + rowCount].Height;
            }

            // Return all rows visible to their original state
            UpdateRowsVisibility();

            return rowCount;
        }

        /// <summary>
        /// Returns the header height, plus the heights of up to rowCount rows from topVisibleRow,
        /// plus the title height. The loop variable rowHeight counts rows. With a 20 header, a 25
        /// title, 30-pixel rows, rowCount 4 and topVisibleRow 8 of 10 rows, only rows 8 and 9
        /// exist, giving 20 + 60 + 25 = 105.
        /// </summary>
        public int CalculateRequiredHeight(int topVisibleRow, int rowCount)
        {
            // Make all rows visible          
            foreach (DataGridViewRow gridRow in dataGridView.Rows)
            {
                gridRow.Visible = true;
            }

            int rowsHeight = 0;
            rowsHeight += dataGridView.ColumnHeadersHeight;

            int rowHeight;
            for (rowHeight = 0; rowHeight < rowCount; rowHeight++)
            {                
                if (topVisibleRow + rowHeight >= dataGridView.Rows.Count)
                {   // Too big, break the loop and go with what we've got
                    break;
                }
                rowsHeight += dataGridView.Rows[topVisibleRow + rowHeight].Height;
            }

            // Return all rows visible to their original state
            UpdateRowsVisibility();

            return rowsHeight + lblTitle.Height;
        }
        #endregion

        public void PrepareForPrinting()
        {
            // Commits any pending edit and drops the selection and current cell, so no edit box or
            // highlight is drawn.
            dataGridView.EndEdit();
            dataGridView.ClearSelection();
            dataGridView.CurrentCell = null;

            // Cell styles and the title become transparent; the grid's BackgroundColor is left as
            // it is. RestoreAfterPrinting undoes this.
            dataGridView.DefaultCellStyle.BackColor = Color.Transparent;

            dataGridView.ColumnHeadersDefaultCellStyle.BackColor = Color.Transparent;
            dataGridView.RowsDefaultCellStyle.BackColor = Color.Transparent;
            dataGridView.RowHeadersDefaultCellStyle.BackColor = Color.Transparent;
                    
            lblTitle.BackColor = Color.Transparent;
        }

        public void RestoreAfterPrinting()
        {
            // Colors are restored from the control's BackColor, which the BackgroundColor setter
            // keeps equal to the styles.
            dataGridView.DefaultCellStyle.BackColor = BackColor;

            dataGridView.ColumnHeadersDefaultCellStyle.BackColor = BackColor;
            dataGridView.RowsDefaultCellStyle.BackColor = BackColor;
            dataGridView.RowHeadersDefaultCellStyle.BackColor = BackColor;

            lblTitle.BackColor = BackColor;
        }

        public void Clear()
        {
            // Only rows are removed and RowsAdded is not raised, so _topVisibleRow and
            // _visibleRowCount keep their old values; UpdateHeight is not called here.
            dataGridView.Rows.Clear();
        }


        /// <summary>
        /// Hides the inherited Validate with a void version; the base result, which reports whether
        /// validation succeeded, is discarded.
        /// </summary>
        public new void Validate()
        {
            base.Validate();
        }


        #region Eventhandlers

        private void OnDataGridViewCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // An index of -1 means a header cell, which has no wrapper to report.
            if (e.ColumnIndex != -1 && e.RowIndex != -1)
            {
                ICPRPeriodTableRow row = (ICPRPeriodTableRow)dataGridView.Rows[e.RowIndex].Tag;
                ICPRPeriodTableColumn column = (ICPRPeriodTableColumn)dataGridView.Columns[e.ColumnIndex].Tag;

                // Make sure that we update the time in case the time has been changed.
                UpdateCellTime(dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex]);

                OnValueChanged(row, column);
            }
        }


        private void OnCellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only data cells are handled; header clicks are ignored.
            if (e.ColumnIndex != -1 && e.RowIndex != -1)
            {
                DataGridViewCell gridCell = dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];

                // Check to see if we are setting a time
                if (gridCell.ValueType == typeof(TimeValue))
                {
                    TimeValue timeValue = (TimeValue)gridCell.Value;
                    OnNavigate(timeValue.Time);
                }

            }
        }

        private void OnColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            // The new width is one pixel more than the sum of the column widths: columns of 80, 80
            // and 100 give 261. Width is set, and Resized raised, only when this differs.
            int width = 1 + dataGridView.Columns.Cast<DataGridViewColumn>().Sum(gridColumn => gridColumn.Width);
            if (width != Width)
            {
                Width = width;
                OnResized();
            }
        }



        private void OnRowHeightChanged(object sender, DataGridViewRowEventArgs e)
        {
            // AutoSizeRowsMode is AllCells, so edits that change a row's height land here and
            // refit the control.
            UpdateHeight();
        }

        /// <summary>
        /// Height = column header + every visible row + title. A 22 header, three visible 20-pixel
        /// rows and an 18 title give 100. Hidden rows are left out, so the
        /// TopVisibleRow/VisibleRowCount window decides the height.
        /// </summary>
        private void UpdateHeight()
        {
            int height = 0;
            height += dataGridView.ColumnHeadersHeight;
            height += dataGridView.Rows.Cast<DataGridViewRow>().Where(gridRow => gridRow.Visible).Sum(gridRow => gridRow.Height);
            height += lblTitle.Height;

            if (height != Height)
            {
                Height = height;
                OnResized();
            }
        }
        private void OnCellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            Cursor cursor = dataGridView.Cursor;

            // Editable data cells get the I-beam; read-only time cells get the hand, since
            // clicking them raises Navigate; other cells and headers get the default cursor.
            if (e.ColumnIndex != -1 && e.RowIndex != -1)
            {
                DataGridViewCell gridCell = dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
                if (!gridCell.ReadOnly)
                {
                    cursor = Cursors.IBeam;
                }
                else
                {
                    // For times we change the cursor to a pointer
                    cursor = (gridCell.ValueType == typeof(TimeValue) ? Cursors.Hand : Cursors.Default);
                }
            }
            else
            {
                cursor = Cursors.Default;
            }

            // The cursor is assigned only when it differs from the current one.
            if (dataGridView.Cursor != cursor)
            {
                dataGridView.Cursor = cursor;
            }

        }

        /// <summary>
        ///  Copy the selected data to the system clipboard as tab-separated text for pasting
        ///  in other applications.
        /// </summary>
        /// <param name="sender">the object that sends the data</param>
        /// <param name="e">Additional event information.</param>
        private void OnCopyToolStripMenuItemClick(object sender, EventArgs e)
        {
            // Copying happens only when there is a selection. Clipboard access can throw, for
            // example when another process holds the clipboard; any failure is shown in a message
            // box built from localized format strings filled with the exception's source, message
            // and stack trace.
            if (dataGridView.SelectedCells.Count > 0)
            {
                try
                {
                    DataObject grabedDataObject = dataGridView.GetClipboardContent();
                    if (grabedDataObject != null)
                    {
                        Clipboard.SetDataObject(grabedDataObject);
                    }
                }
                catch (Exception exception)
                {
                    String exceptionMessage = String.Format(Localization.exceptionHandlerMessage,exception.Source,exception.Message,exception.StackTrace);
                    String exceptionTitle = String.Format(Localization.exceptionHandlerTitle,exception.Source);

                    MessageBox.Show(exceptionMessage, exceptionTitle , MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }


        private void OnSelectAllToolStripMenuItemClick(object sender, EventArgs e)
        {
            // Selection mode is CellSelect, so this selects every cell.
            dataGridView.SelectAll();
        }

        private void OnContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {

            // Copy is enabled only while cells are selected.
            copyToolStripMenuItem.Enabled = (dataGridView.SelectedCells.Count > 0);

            // Thows exception if current cell is in edit mode. So we cancel opening of context menu
            e.Cancel = dataGridView.IsCurrentCellInEditMode;
        }
        #endregion

        #region Helper functions

        /// <summary>
        /// Resets the window to the first unbroken run of visible rows. With rows [hidden, visible,
        /// visible, hidden, visible] this gives top 1 and count 2. If no row is visible, both stay
        /// 0. This does not call UpdateRowsVisibility or UpdateHeight.
        /// </summary>
        private void OnRowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            _topVisibleRow = 0;
            _visibleRowCount = 0;
            // Get the first visible row first
            for (int index = 0; index < dataGridView.Rows.Count; index++)
            {
                if (dataGridView.Rows[index].Visible)
                {
                    _topVisibleRow = index;
                    for (int visibleRowIndex = index; visibleRowIndex < dataGridView.Rows.Count; visibleRowIndex++)
                    {
                        if (dataGridView.Rows[visibleRowIndex].Visible == false)
                        {   // This row is not visible, that's enough
                            break;
                        }

                        // It was visible, count it
                        _visibleRowCount++;
                    }

                    return;     // First visible row was found
                }
            }
        }

        /// <summary>
        /// Explicit interface member that forwards to Control.Invalidate, repainting child controls
        /// too when invalidateChildren is true.
        /// </summary>
        void ICPRPeriodTable.Invalidate(bool invalidateChildren)
        {
            Invalidate(invalidateChildren);
        }

        #endregion
    }
}
