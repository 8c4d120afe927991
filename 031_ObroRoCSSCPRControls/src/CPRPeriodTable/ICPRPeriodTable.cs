using System;
using System.Runtime.InteropServices;

using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CSS.CPRControls.CPRPeriodTable
{
    /// <summary>
    /// The GUIDs and DispIds in this file are the contract with COM hosts. Changing or reusing one
    /// breaks callers already bound to it.
    /// </summary>
    [Guid("655D4A54-CEE5-416C-BE43-77B848D59DFE")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface ICPRPeriodTable
    {
        /// <summary>
        /// Adds the column.
        /// </summary>
        /// <returns></returns>
        [DispId(301)]
        ICPRPeriodTableColumn AddColumn();

        /// <summary>
        /// Adds the row.
        /// </summary>
        /// <returns></returns>
        [DispId(302)]
        ICPRPeriodTableRow AddRow();

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        /// <value>
        /// The background color.
        /// </value>
        [DispId(303)]
        int BackgroundColor { get; set; }

        /// <summary>
        /// Sets the foreground color.
        /// </summary>
        /// <value>
        /// The foreground color.
        /// </value>
        [DispId(304)]
        int ForegroundColor { get; set; }

        /// <summary>
        /// Gets or sets the selection back color.
        /// </summary>
        /// <value>
        /// The selection back color.
        /// </value>
        [DispId(305)]
        int SelectionBackColor { get; set; }

        /// <summary>
        /// Gets or sets the selection fore color.
        /// </summary>
        /// <value>
        /// The selection fore color.
        /// </value>
        [DispId(306)]
        int SelectionForeColor { get; set; }

        /// <summary>
        /// Gets or sets the first second (BOS).
        /// </summary>
        /// <value>
        /// The BOS.
        /// </value>
        [DispId(307)]
        DateTime BOSDate { get; set; }

        /// <summary>
        /// Gets or sets the time adjustment.
        /// </summary>
        /// <value>
        /// The time adjustment.
        /// </value>
        [DispId(308)]
        double TimeAdjustment { get; set; }

        /// <summary>
        /// Gets or sets the time display mode.
        /// </summary>
        /// <value>
        /// The time display mode.
        /// </value>
          [DispId(309)]
         DisplayTimeMode TimeDisplayMode { get; set;}

        /// <summary>
        /// Clears all data.
        /// </summary>
        [DispId(310)]
        void Clear();

        /// <summary>
        /// Gets the rows.
        /// </summary>
        /// <value>
        /// The rows.
        /// </value>
        [DispId(311)]
        ICPRPeriodTableRows Rows { get; }

        /// <summary>
        /// Gets the columns.
        /// </summary>
        /// <value>
        /// The columns.
        /// </value>
        [DispId(312)]
        ICPRPeriodTableColumns Columns { get; }

        /// <summary>
        /// Finds the column by its tag.
        /// </summary>
        /// <param name="tag">The tag.</param>
        /// <returns></returns>
        [DispId(313)]
        ICPRPeriodTableColumn FindColumnByTag(object tag);

        /// <summary>
        /// Sets a value indicating whether this <see cref="CPRPeriodTable"/> is read only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if read only; otherwise, <c>false</c>.
        /// </value>
        [DispId(314)]
        bool ReadOnly {get;set;}

        /// <summary>
        /// Invalidates the specified invalidate children.
        /// </summary>
        /// <param name="invalidateChildren">if set to <c>true</c> [invalidate children].</param>
        [DispId(315)]
        void Invalidate(bool invalidateChildren);

        /// <summary>
        /// Validates this instance.
        /// </summary>
        [DispId(316)]
        void Validate();

        /// <summary>
        /// Specify the title 
        /// </summary>
        [DispId(317)]
        string Title { get; set; }

        /// <summary>
        /// Deletes the columns.
        /// </summary>
        [DispId(318)]
        void DeleteColumns();
    }

    /// <summary>
    /// DispId 302 is not used here. Numbers need not be contiguous, but each must keep its member.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    [Guid("1DCEB7DD-DE04-46A8-BC7C-50452FEF20DA")]
    public interface ICPRPeriodTableColumn
    {
        [DispId(301)]
        bool ReadOnly { get; set; }

        [DispId(303)]
        string Title { get; set;}

        [DispId(304)]
        int Width { get; set; }

        [DispId(305)]
        bool CenterText { get; set; }

        [DispId(306)]
        int Index { get; }

        [DispId(307)]
        object Tag { get; set; }

        [DispId(308)]
        bool Visible { get; set;}

        [DispId(309)]
        void SetAutoComplete(ISelectionItemList autoCompleteList);
    }

    [Guid("0E4639FD-D509-4EA9-B854-AE501197CCA5")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICPRPeriodTableColumns
    {
        /// <summary>
        /// DispId -4 is DISPID_NEWENUM, which lets automation clients use For Each. Item on DispId
        /// 0 is the default member, so coll(i) works.
        /// </summary>
        [DispId(-4)] // implements enumeration support
        System.Collections.IEnumerator GetEnumerator();

        [DispId(1)]
        int Count { get; }

        [DispId(0)]
        ICPRPeriodTableColumn Item(int idx);
    }

    /// <summary>
    /// Event sink interface declared IDispatch-only. Hosts receive calls through Invoke by DispId,
    /// so these numbers must match what the host handles.
    /// </summary>
    [Guid("B1BFF119-EB6A-439A-8E06-774572363085")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface ICPRPeriodTableEvents
    {
        [DispId(301)]
        void Navigate(DateTime time);

        /// <summary>
        /// Row and column are passed as object, so the host receives them as VARIANTs.
        /// </summary>
        [DispId(302)]
        void ValueChanged(object cprPeriodTableRow, object cprPeriodTableColumn);

        [DispId(303)]
        void Resized();
    }

    [Guid("DD137AA6-61A3-497A-B1BA-F0A26FC55F2D")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface ICPRPeriodTableRow
    {
        [DispId(301)]
        object GetValue(int columnIndex);
        
        [DispId(302)]
        void SetValue(int columnIndex, object newValue);

        [DispId(303)]
        DateTime GetNavigationPos(int columnIndex);

        [DispId(304)]
        void SetNavigationPos(int columnIndex, DateTime newPosition);

        /// <summary>
        /// Unlike the DateTime navigation members, the range is passed as doubles.
        /// </summary>
        [DispId(305)]
        void SetTimeRange(double oleStartTime, double oleEndTime);

        [DispId(306)]
        object Tag { get; set; }

        [DispId(307)]
        double StartTime { get; }

        [DispId(308)]
        double EndTime { get; }

        [DispId(309)]
        int Index { get; }

        [DispId(310)]
        ReferencingEntityId StopEventId { get; set; }
    }

    [Guid("AD2F4747-A0D1-4A81-B994-AC679D45DDE4")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface ICPRPeriodTableRows
    {
        /// <summary>
        /// Same enumeration and default-member DispIds as ICPRPeriodTableColumns.
        /// </summary>
        [DispId(- 4)] // implements enumeration support
        System.Collections.IEnumerator GetEnumerator();

        [DispId(1)]
        int Count { get; }

        [DispId(0)]
        ICPRPeriodTableRow Item(int idx);
    }
}
