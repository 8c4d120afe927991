namespace ObroRo.CSS.CPRControls.CPRPeriodicQuikView.Graphic
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Drawing.Text;

  using CSS.CPRControls.CPRPeriodicQuikView.Graphic.TimeLineElements;
  using CSS.CPRControls.InternalControls;
  using CSS.CPRControls.Resources;

  using ObroRo.Interop.LifenetInterfaceDefs;

  /// <summary>
  ///   The view at the grid
  /// </summary>
  internal class CPRPeriodicQuikViewGrid : ICPRPeriodicQuikViewGrid, IPrintManagementMultipage, IDisposable
  {
    /// <summary>
    ///   Height of Column header
    /// </summary>
    private const int ColumnHeaderHeight = 38;

    /// <summary>
    ///   Width of the area containing CPR period number
    /// </summary>
    private const int CPRPeriodNumWidth = 44;

    /// <summary>
    ///   Width of row headers
    /// </summary>
    private const int RowHeaderWidth = 70;

    /// <summary>
    ///   The horizontal clearance between client area and period area
    /// </summary>
    private const int HorizontalClearance = 1;

    /// <summary>
    ///   Minimal space between right border of the period and the right edge of the grid
    /// </summary>
    private const int RightBorderClearance = 5;

    /// <summary>
    ///   Maximum number of empty rows displaying at the page end when the page displays multiple rows
    /// </summary>
    private const int MaxEmptyLinesOnThePageEnd = 2;

    /// <summary>
    ///   Size of general font
    /// </summary>
    private const float GeneralFontSize = 10.673f;

    /// <summary>
    ///   Size of large font
    /// </summary>
    private const float LargeFontSize = 16.01f;

    /// <summary>
    ///   Default font
    /// </summary>
    private const string DefaultFontName = "Arial";

    /// <summary>
    ///   General font
    /// </summary>
    private Font _fontGeneral;

    private Font _fontGeneralBold;
    private Font _fontLargeBold;
    /// <summary>
    /// Width is set through the Width property. Height is always derived by RefreshLayout.
    /// </summary>
    private Size _size;

    /// <summary>
    /// Color of power on event
    /// </summary>
    private const int EventColorPowerOn = ((0x6A << 16) | (0x6A << 8) | 0xFF);
    /// <summary>
    /// Color of start event
    /// </summary>
    private const int EventColorStart = ((0 << 16) | (0x80 << 8) | 0);
    /// <summary>
    /// Color of stop event
    /// </summary>
    private const int EventColorStop = ((0 << 16) | (0 << 8) | 0);
    #region Properties

    /// <summary>
    /// Raised when the grid layout is refreshed
    /// </summary>
    public event LayoutRefreshedDelegate LayoutRefreshed;

    #endregion Properties

    #region Fields

    /// <summary>
    ///   Light cell color
    /// </summary>
    private readonly Color _cellColorLight = Color.White;

    /// <summary>
    ///   Dark cell color
    /// </summary>
    private readonly Color _cellColorDark = Color.FromArgb(230, 230, 230);

    /// <summary>
    ///   Color of the line and row delimiters
    /// </summary>
    private readonly Color _gridColor = Color.FromArgb(128, 128, 128);

    /// <summary>
    ///   Color of grid text
    /// </summary>
    private readonly Color _textColor = Color.Black;

    /// <summary>
    ///   The list of CPR periods
    /// </summary>
    private readonly List<CPRQuikViewPeriod> _periods = new List<CPRQuikViewPeriod>();

    /// <summary>
    ///   Period number to display for the first CPR period
    /// </summary>
    private int _firstPeriodDisplayingNumber = 1;

    /// <summary>
    /// Is the layout suspended
    /// </summary>
    private bool _layoutSuspended;

    /// <summary>
    /// UTC time of the time line zero
    /// </summary>
    private DateTime _timeLineZeroTime = DateTime.FromOADate(0);

    /// <summary>
    /// System and device time difference
    /// </summary>
    private TimeSpan _timeAdjustment = TimeSpan.FromTicks(0);

    /// <summary>
    /// Index of the first visible row
    /// </summary>
    private int _topVisibleLine;

    /// <summary>
    /// The number of visible rows
    /// </summary>
    private int _visibleLineCount;

    private DisplayTimeMode _timeDisplayMode = DisplayTimeMode.DisplayTimeElapsedTime;

    #endregion Fields

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="CPRPeriodicQuikViewGrid"/> class.
    /// </summary>
    public CPRPeriodicQuikViewGrid()
    {
      // Fonts are in pixel units, not points, and must exist before the first Draw. CreateFonts
      // disposes any previous fonts before creating new ones.
      CreateFonts();

      // With no periods and zero width, the initial Height is 39.
      RefreshLayout(true);
    }

    /// <summary>
    /// Creates the fonts used by the grid, disposing previously created ones
    /// </summary>
    private void CreateFonts()
    {
      if (this._fontGeneral != null)
      {
        this._fontGeneral.Dispose();
        this._fontGeneral = null;
      }

      if (this._fontGeneralBold != null)
      {
        this._fontGeneralBold.Dispose();
        this._fontGeneralBold = null;
      }

      if (this._fontLargeBold != null)
      {
        this._fontLargeBold.Dispose();
        this._fontLargeBold = null;
      }

      this._fontGeneral = new Font(
        CPRPeriodicQuikViewGrid.DefaultFontName,
        CPRPeriodicQuikViewGrid.GeneralFontSize,
        FontStyle.Regular,
        GraphicsUnit.Pixel);

      this._fontGeneralBold = new Font(
        CPRPeriodicQuikViewGrid.DefaultFontName,
        CPRPeriodicQuikViewGrid.GeneralFontSize,
        FontStyle.Bold,
        GraphicsUnit.Pixel);

      this._fontLargeBold = new Font(
        CPRPeriodicQuikViewGrid.DefaultFontName,
        CPRPeriodicQuikViewGrid.LargeFontSize,
        FontStyle.Bold,
        GraphicsUnit.Pixel);
    }

    #endregion Constructors

    #region Methods - internal

    #region Methods - public

    /// <summary>
    /// Prevents redundant layout updates
    /// </summary>
    public void SuspendLayout()
    {
      // Current periods are suspended too. They are resumed one by one inside RefreshLayout once
      // ResumeLayout runs it.
      _layoutSuspended = true;
      foreach (var period in _periods)
      {
        period.SuspendLayout();
      }
    }

    /// <summary>
    /// Restores the layout update after the update was prevented by calling <see cref="SuspendLayout"/>
    /// </summary>
    public void ResumeLayout()
    {
      _layoutSuspended = false;
      RefreshLayout(true);
    }

    /// <summary>
    /// Refresh the grid layout so after that all periods have properly positioned
    /// </summary>
    /// <param name="relayoutLines">Indicates whether to recompute lines layout</param>
    private void RefreshLayout(bool relayoutLines)
    {
      // While suspended nothing is repositioned. ResumeLayout always follows up with a full
      // relayout that recomputes lines.
      if (_layoutSuspended)
      {
        return;
      }

      // Periods start right of the period-number and row-header columns: 70 + 44 + 1 = 115. With
      // Width 800 each period is 800 - 115 - 5 = 680 pixels wide.
      var periodPosX = RowHeaderWidth + CPRPeriodNumWidth + HorizontalClearance;
      var periodPosY = ColumnHeaderHeight;
      int periodWidth = _size.Width - periodPosX - RightBorderClearance;

      // Height is rebuilt from the periods on every refresh. With no periods it ends as 38 + 1 =
      // 39.
      _size.Height = periodPosY;

      foreach (var period in _periods)
      {
        // Unsubscribing while the period is moved keeps any Changed raised during repositioning
        // from re-entering RefreshLayout. The -= before += keeps exactly one subscription however
        // often this runs.
        period.Changed -= Period_OnChanged;
        period.SuspendLayout();
        period.Position = new Point(periodPosX, periodPosY);
        period.Width = periodWidth;
        period.ResumeLayout(relayoutLines);
        period.Changed += Period_OnChanged;
        periodPosY += period.Height;
        _size.Height = periodPosY;
      }

      // The same 1-pixel clearance is part of CalculateRequiredHeight and CalculateVisibleRows.
      _size.Height += HorizontalClearance;

      RefreshVisibleLinesInfo();

      if (this.LayoutRefreshed != null)
      {
        LayoutRefreshed();
      }
    }

    /// <summary>
    /// Updates <see cref="_topVisibleLine"/> and <see cref="_visibleLineCount"/> properties from current periods data
    /// </summary>
    private void RefreshVisibleLinesInfo()
    {
      _topVisibleLine = 0;
      _visibleLineCount = 0;

      for (int periodIdx = 0; periodIdx < _periods.Count; periodIdx++)
      {
        for (int lineIdx = 0; lineIdx < _periods[periodIdx].Lines.Count; lineIdx++)
        {
          if (_periods[periodIdx].Lines[lineIdx].Visible)
          {
            // From the first visible line, consecutive visible lines are counted across period
            // borders. Counting stops at the first hidden line, so visible lines after a gap are
            // not counted. Example: visibility F,F,T,T,F,T gives top 2 and count 2.
            for (int periodIdx1 = periodIdx; periodIdx1 < _periods.Count; periodIdx1++)
            {
              for (int lineIdx1 = (periodIdx1 == periodIdx ? lineIdx : 0);
                   lineIdx1 < _periods[periodIdx1].Lines.Count;
                   lineIdx1++)
              {
                if (_periods[periodIdx1].Lines[lineIdx1].Visible)
                {
                  _visibleLineCount++;
                }
                else
                {
                  return;
                }
              }
            }

            return;
          }

          // If no line is visible, the loops end with _topVisibleLine equal to the total line
          // count and _visibleLineCount at 0.
          _topVisibleLine++;
        }
      }
    }

    /// <summary>
    /// Called when the period changes
    /// </summary>
    /// <param name="period">The period being changed</param>
    private void Period_OnChanged(CPRQuikViewPeriod period)
    {
      // A change in one period re-stacks period positions without recomputing any period's lines.
      RefreshLayout(false);
    }

    #endregion Methods - internal

    #region Methods - public

    /// <summary>
    ///   Gets whole grid height
    /// </summary>
    public int Height
    {
      get
      {
        return _size.Height;
      }
    }

    /// <summary>
    ///   Gets or sets whole grid width
    /// </summary>
    public int Width
    {
      get
      {
        return _size.Width;
      }

      set
      {
        // Relayout happens only on a real change. True is passed so that lines are recomputed for
        // the new period width.
        if (_size.Width != value)
        {
          _size.Width = value;
          RefreshLayout(true);
        }
      }
    }

    /// <summary>
    ///   Gets or sets a value indicating whether to display absolute time or time line
    /// </summary>
    public DisplayTimeMode TimeDisplayMode
    {
      get
      {
        return this._timeDisplayMode;
      }

      set
      {
        this._timeDisplayMode = value;
        RefreshLayout(false);
      }
    }

    /// <summary>
    ///   Gets or sets the UTC time of the time line zero in time line time mode
    /// </summary>
    public DateTime TimeLineZeroTime
    {
      get
      {
        return this._timeLineZeroTime;
      }

      set
      {
        this._timeLineZeroTime = value;
        RefreshLayout(false);
      }
    }

    /// <summary>
    ///   Gets or sets the system and device time difference
    /// </summary>
    public double TimeAdjustment
    {
      get
      {
        return this._timeAdjustment.TotalDays;
      }

      set
      {
        // The value is in OLE-style days: one hour is 1/24 ≈ 0.0416667. It is applied only in
        // DisplayTimeActualTime.
        this._timeAdjustment = TimeSpan.FromDays(value);
        RefreshLayout(false);
      }
    }

    /// <summary>
    /// Gets periods
    /// </summary>
    public ReadOnlyCollection<CPRQuikViewPeriod> Periods
    {
      get
      {
        return _periods.AsReadOnly();
      }
    }

    /// <summary>
    /// Adds a new period to the internal collection
    /// </summary>
    /// <returns>The interface control type for the period grid data.</returns>
    public ICPRQuikViewPeriod AddPeriod()
    {
      var newPeriod = new CPRQuikViewPeriod();
      AddPeriod(newPeriod);

      return newPeriod;
    }

    /// <summary>
    /// Adds a new period to the internal collection
    /// </summary>
    /// <param name="newPeriod">The period to add</param>
    public void AddPeriod(CPRQuikViewPeriod newPeriod)
    {
      this._periods.Add(newPeriod);
      // These resets are recomputed by RefreshLayout from line visibility.
      _topVisibleLine = 0;
      _visibleLineCount = 0;

      RefreshLayout(true);
    }

    /// <summary>
    /// Tests whether the specified position (in document coordinates) is inside the visible navigation area of
    /// the CPR periods at the grid
    /// </summary>
    /// <param name="location">The location to test</param>
    /// <returns><see cref="CPRHitPosition.Navigation"/> if the location belongs to the navigation area;
    /// <see cref="CPRHitPosition.Undefined"/> if the location is out of visible CPR periods navigation areas</returns>
    public CPRHitPosition HitTest(Point location)
    {
      foreach (CPRQuikViewPeriod period in _periods)
      {
        // A point inside a period's rectangle that maps past the period's end is not navigation.
        // The first matching period wins.
        if (period.ClientRectangle.Contains(location) && period.HitPosition(location) <= DateTime.FromOADate(period.StartTime + period.Duration))
        {
          return CPRHitPosition.Navigation;
        }
      }

      return CPRHitPosition.Undefined;
    }

    /// <summary>
    /// Mapping location(in document coordinates) to the time position at the grid
    /// </summary>
    /// <param name="location">The location representation in document coordinates</param>
    /// <returns>System.DataTime representing the location (position) on the grid.</returns>
    public DateTime HitPosition(Point location)
    {
      foreach (CPRQuikViewPeriod period in _periods)
      {
        if (period.ClientRectangle.Contains(location))
        {
          return period.HitPosition(location);
        }
      }

      // Outside every period the result is the default DateTime, DateTime.MinValue, which marks no
      // hit.
      return new DateTime();
    }

    /// <summary>
    /// Renders the CPR periodic view
    /// </summary>
    /// <param name="gr">The graphics context</param>
    /// <param name="clipRect">The clipping rectangle - only this part will be drawn</param>
    public void Draw(Graphics gr, Rectangle clipRect)
    {
      // The factory is created on the first Draw and kept for later draws. Dispose releases it,
      // and a Draw after that creates a new one.
      if (_cprIconFactory == null)
        _cprIconFactory = new CprIconFactory();

      // Save and Restore keep the caller's clip and text rendering hint. The background goes
      // first, the grid over it, and the periods on top.
      GraphicsState state = gr.Save();
      gr.SetClip(clipRect);
      gr.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

      DrawBackground(gr);
      DrawGrid(gr);

      // Draw periods
      foreach (CPRQuikViewPeriod period in _periods)
      {
        // Periods outside the clip rectangle are skipped. Background and grid are always drawn,
        // with the clip limiting what reaches the device.
        if (clipRect.IntersectsWith(period.DrawingRectangle))
        {
          period.Draw(gr, _cprIconFactory);
        }
      }

      gr.Restore(state);
    }

    private CprIconFactory _cprIconFactory;

    /// <summary>
    ///   Draws background on Grid
    /// </summary>
    /// <param name="gr">Graphic Context</param>
    private void DrawBackground(Graphics gr)
    {
      using (Brush cellBrush = new SolidBrush(_cellColorLight))
      using (Brush cellBrushShaded = new SolidBrush(_cellColorDark))
      using (Brush textBrush = new SolidBrush(_textColor))
      {
        gr.FillRectangle(cellBrush, new Rectangle(0, 0, _size.Width, _size.Height));

        // CPR
        var cprLabel = new CPRLabel();
        cprLabel.Text = Localization.PeriodicQuikViewCPRLabel;
        cprLabel.Alignment = ContentAlignment.TopCenter;
        cprLabel.CalculateClientRectangle(new Point(0, 4), gr, _fontGeneral);
        cprLabel.Width = CPRPeriodNumWidth;

        // Period
        var periodLabel = new CPRLabel();
        periodLabel.Text = Localization.PeriodicQuikViewPeriodLabel;
        periodLabel.Alignment = ContentAlignment.TopCenter;
        periodLabel.CalculateClientRectangle(new Point(0, cprLabel.Y + cprLabel.Height), gr, _fontGeneral);
        periodLabel.Width = CPRPeriodNumWidth;

        cprLabel.Draw(gr, _fontGeneral, textBrush);
        periodLabel.Draw(gr, _fontGeneral, textBrush);

        foreach (CPRQuikViewPeriod period in _periods)
        {
          // Periods with no visible rows get no shading, number or row times, so rows outside the
          // printed range leave no header text.
          if (period.VisibleLines.Count <= 0)
            continue;

          if (period.Shading == CPRViewPeriodShading.CPRShadeAlternate)
          {
            // Shading starts at x 0, so it also covers the period-number and row-header columns.
            gr.FillRectangle(
              cellBrushShaded,
              new Rectangle(0, period.Position.Y, period.Position.X + period.Width, period.Height));
          }

          var periodNumber = new CPRLabel();
          periodNumber.Text = (period.Number + _firstPeriodDisplayingNumber - 1).ToString();
          periodNumber.Alignment = ContentAlignment.MiddleCenter;
          // The period number takes only the height of the first row.
          periodNumber.ClientRectangle = new Rectangle(
            0,
            period.Position.Y,
            CPRPeriodNumWidth,
            CPRQuikViewPeriodLine.Height);

          periodNumber.Draw(gr, _fontLargeBold, textBrush);

          for (int row = 0; row < period.VisibleLines.Count; row++)
          {
            var label = new CPRLabel();
            label.Text = FormatTime(period.VisibleLines[row].StartTime);
            label.Alignment = ContentAlignment.MiddleRight;
            // Row times are right-aligned in a 70-pixel box that ends 2 pixels left of the period
            // area. With the period at x 115 the box spans 43 to 113.
            int labelX = period.Position.X - RowHeaderWidth - 2;
            // The row offset counts visible rows only.
            int labelY = period.Position.Y + (CPRQuikViewPeriodLine.Height * row);
            label.ClientRectangle = new Rectangle(labelX, labelY, RowHeaderWidth, CPRQuikViewPeriodLine.Height);
            label.Draw(gr, _fontGeneralBold, textBrush);
          }
        }

        // End line
        using (Pen pen = new Pen(_cellColorDark))
        {
          int endX = CPRPeriodNumWidth + HorizontalClearance;
          int endW = _size.Width - endX - RightBorderClearance - RowHeaderWidth;
          // endY is used as an x coordinate. Because endW equals DrawGrid's w, it comes out equal
          // to DrawGrid's x_end, so the bottom line stops at the last vertical grid line. The line
          // is drawn at y = Height - 1 starting from x 0.
          int endY = _size.Width - (endW % CPRQuikViewPeriodLine.PiontsPer10Sec) - RightBorderClearance;

          gr.DrawLine(pen, 0, _size.Height - 1, endY, _size.Height - 1);
        }
      }
    }

    /// <summary>
    /// Converts two formats into single time string
    /// </summary>
    /// <param name="time">The time to convert</param>
    /// <returns>The formatted time</returns>
    private string FormatTime(DateTime time)
    {
      // Device mode shows the stored time plus _timeAdjustment. Relative mode shows the offset
      // from _timeLineZeroTime. Any other mode throws.
      switch (this._timeDisplayMode)
      {
        case DisplayTimeMode.DisplayTimeActualTime:
          return TimeUtils.TimeToString(time + this._timeAdjustment);
        case DisplayTimeMode.DisplayTimeElapsedTime:
           TimeSpan timeSpan = time - this._timeLineZeroTime;  
           return TimeUtils.TimeSpanToString(timeSpan);
        default:
          throw new Exception("Incorrect TimeDisplayMode value");
      }
    }

    /// <summary>
    /// Draws the grid delimiter lines
    /// </summary>
    /// <param name="gr">The graphics context</param>
    private void DrawGrid(Graphics gr)
    {
      using (Brush textBrush = new SolidBrush(_gridColor))
      using (Pen pen = new Pen(_gridColor, 1.0f))
      using (Pen pen2 = new Pen(_gridColor, 3.0f))
      {
        int x_start = RowHeaderWidth + CPRPeriodNumWidth + HorizontalClearance;
        int w = _size.Width - x_start - RightBorderClearance;
        // The usable width is cut down to whole 10-second columns, so the last vertical line falls
        // on a column border. Example: w = 680 gives x_end = 115 + 680 - (680 mod PiontsPer10Sec).
        int x_end = x_start + w - (w % CPRQuikViewPeriodLine.PiontsPer10Sec);

        gr.DrawLine(pen2, x_start, 17, x_end, 17);
        gr.DrawLine(pen, 0, 14, 0, _size.Height);

        int i = 0;

        // Draw vertical lines
        for (int x = x_start; x <= x_end; x += CPRQuikViewPeriodLine.PiontsPer10Sec)
        {
          gr.DrawLine(pen, x, 14, x, _size.Height);

          // Every sixth 10-second column marks a minute (6 × 10 s). It gets a thick tick and the
          // label i / 6: 0, 1, 2 and so on.
          if ((i % 6) == 0)
          {
            gr.DrawLine(pen2, x, 12, x, 27);
            string str = string.Format(Localization.PeriodicQuikViewMinutesLabel, i / 6);
            var label = new CPRLabel();
            label.Text = str;
            label.CalculateClientRectangle(new Point(x, 0), gr, _fontGeneral);
            // The last minute label is shifted left to stay inside the grid instead of being cut
            // off at the right edge.
            if (label.X + label.Width > _size.Width)
            {
              label.X = _size.Width - label.Width;
            }

            label.Draw(gr, _fontGeneral, textBrush);
          }

          i++;
        }

        // Draw horizontal lines
        foreach (CPRQuikViewPeriod cprQuikViewPeriod in _periods)
        {
          for (int row = 0; row < cprQuikViewPeriod.VisibleLines.Count; row++)
          {
            // Only visible rows get a delimiter, matching the row times drawn in DrawBackground.
            int posY = cprQuikViewPeriod.Position.Y + (CPRQuikViewPeriodLine.Height * row) +
                       CPRQuikViewPeriodLine.ZeroLineOffset;

            gr.DrawLine(pen, x_start, posY, x_end, posY);
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets the period number to be displayed for the very first period
    /// </summary>
    public int FirstPeriodNumber
    {
      get
      {
        return this._firstPeriodDisplayingNumber;
      }

      set
      {
        this._firstPeriodDisplayingNumber = value;
        RefreshLayout(false);
      }
    }

    /// <summary>
    /// Finds periods which overlaps the specified time interval
    /// </summary>
    /// <param name="oleTimeStart">The time of the time line event occurance</param>
    /// <param name="oleTimeDuration">The duration of the interval</param>
    /// <returns>The collection of the existing CPR periods with no period for time line event ignored</returns>
    private List<CPRQuikViewPeriod> FindIntersectingPeriods(double oleTimeStart, double oleTimeDuration)
    {
      List<CPRQuikViewPeriod> intersectingPeriods = new List<CPRQuikViewPeriod>();

      foreach (CPRQuikViewPeriod period in this._periods)
      {
          // Times are OLE automation days. The start must be strictly before the period's end, and
          // the end at or after its start. A zero-length event exactly at a period's start is
          // included; one exactly at its end is not. Every matching period gets its own element,
          // so an interval spanning periods is drawn in each.
          if (oleTimeStart < (period.StartTime + period.Duration) &&
                oleTimeStart + oleTimeDuration >= period.StartTime)
        {
          intersectingPeriods.Add(period);
        }
      }

      return intersectingPeriods;
    }

    /// <summary>
    ///   Add chest compression at time
    /// </summary>
    /// <param name="oleTime">The time when chest compression occurs</param>
    public void AddChestCompression(double oleTime)
    {
      List<CPRQuikViewPeriod> intersectingPeriods = FindIntersectingPeriods(oleTime, 0); // zero length
      foreach (CPRQuikViewPeriod period in intersectingPeriods)
      {
        var timeLineEvent = new ChestCompressionElement { Time = DateTime.FromOADate(oleTime) };
        period.AddElement(timeLineEvent);
      }
    }

    /// <summary>
    ///   Add ventilation at time
    /// </summary>
    /// <param name="oleTime">The time when ventilation occurs</param>
    public void AddVentilation(double oleTime)
    {
      List<CPRQuikViewPeriod> intersectingPeriods = FindIntersectingPeriods(oleTime, 0); // zero length
      foreach (CPRQuikViewPeriod period in intersectingPeriods)
      {
        var timeLineEvent = new VentilationElement { Time = DateTime.FromOADate(oleTime) };
        period.AddElement(timeLineEvent);
      }
    }

    /// <summary>
    ///   Add shock at time
    /// </summary>
    /// <param name="oleTime">The time when shock occurs</param>
    /// <param name="number">The number of shock</param>
    /// <param name="userEntered">The true if the shock is user entered; false - if the shock is delivered by the device</param>
    protected void AddShockInternal(double oleTime, int number, bool userEntered)
    {
      List<CPRQuikViewPeriod> intersectingPeriods = FindIntersectingPeriods(oleTime, 0); // zero length

      foreach (CPRQuikViewPeriod period in intersectingPeriods)
      {
        var timeLineEvent = new ShockElement { Time = DateTime.FromOADate(oleTime), Number = number, UserEntered = userEntered };
        period.AddElement(timeLineEvent);
      }
    }

    /// <summary>
    ///   Add shock at time
    /// </summary>
    /// <param name="oleTime">The time when shock occurs</param>
    /// <param name="number">The number of shock</param>
    public void AddShock(double oleTime, int number)
    {
      AddShockInternal(oleTime, number, false);
    }

    public void AddUserEnteredShock(double oleTime)
    {
      // -1 stands in for the shock number of user-entered shocks.
      AddShockInternal(oleTime, -1, true);
    }

    /// <summary>
    /// Gets or sets the value indicating whether the annotations recorded in EventLog at device should be displayed
    /// </summary>
    public bool DeviceAnnotationsVisible { get; set; }

    /// <summary>
    ///   Add other time line event
    /// </summary>
    /// <param name="oleTime">The time of the time line event occurance</param>
    /// <param name="oleColor">OLE color</param>
    /// <param name="label">The label of the time line event</param>
    public void AddTimeLineEvent(double oleTime, int oleColor, string label)
    {
      List<CPRQuikViewPeriod> intersectingPeriods = FindIntersectingPeriods(oleTime, 0); // zero length
      foreach (CPRQuikViewPeriod period in intersectingPeriods)
      {
        var tle = new TimeLineEventElement();
        tle.Time = DateTime.FromOADate(oleTime);
        tle.Color = ColorTranslator.FromOle(oleColor);
        tle.Text = label;
        period.AddElement(tle);
      }
    }

    /// <summary>
    /// Add valid data state interval
    /// </summary>
    /// <param name="oleTime">The time of the interval start</param>
    /// <param name="oleTimeDuration">The duration of the interval</param>
    public void AddValidDataStateInterval(double oleTime, double oleTimeDuration)
    {
      List<CPRQuikViewPeriod> intersectingPeriods = FindIntersectingPeriods(oleTime, oleTimeDuration);
      foreach (CPRQuikViewPeriod period in intersectingPeriods)
      {
        var timeLineInterval = new ValidDataStateIntervalElement();
        timeLineInterval.Time = DateTime.FromOADate(oleTime);
        timeLineInterval.Duration = TimeSpan.FromDays(oleTimeDuration);
        period.AddElement(timeLineInterval);
      }
    }

    /// <summary>
    /// Add non impedance interval
    /// </summary>
    /// <param name="oleTime">The time of the interval start</param>
    /// <param name="oleTimeDuration">The duration of the interval</param>
    public void AddNonImpedanceInterval(double oleTime, double oleTimeDuration)
    {
      List<CPRQuikViewPeriod> intersectingPeriods = FindIntersectingPeriods(oleTime, oleTimeDuration);
      foreach (CPRQuikViewPeriod period in intersectingPeriods)
      {
        var timeLineInterval = new NonImpedanceIntervalElement();
        timeLineInterval.Time = DateTime.FromOADate(oleTime);
        timeLineInterval.Duration = TimeSpan.FromDays(oleTimeDuration);
        period.AddElement(timeLineInterval);
      }
    }

    /// <summary>
    /// Add ROSC (Return of Spontaneous Circulation) interval
    /// </summary>
    /// <param name="oleTime">The time of the interval start</param>
    /// <param name="oleTimeDuration">The duration of the interval</param>
    public void AddROSCInterval(double oleTime, double oleTimeDuration)
    {
      List<CPRQuikViewPeriod> intersectingPeriods = FindIntersectingPeriods(oleTime, oleTimeDuration);
      foreach (CPRQuikViewPeriod period in intersectingPeriods)
      {
        var timeLineInterval = new ROSCIntervalElement();
        timeLineInterval.Time = DateTime.FromOADate(oleTime);
        timeLineInterval.Duration = TimeSpan.FromDays(oleTimeDuration);
        period.AddElement(timeLineInterval);
      }
    }

    /// <summary>
    /// Add AED analysis interval
    /// </summary>
    /// <param name="oleTime">The time of the interval start</param>
    /// <param name="oleTimeDuration">The duration of the interval</param>
    /// <param name="number">The number of the analysis</param>
    public void AddAEDAnalysisInterval(double oleTime, double oleTimeDuration, int number)
    {
      List<CPRQuikViewPeriod> intersectingPeriods = FindIntersectingPeriods(oleTime, oleTimeDuration);
      foreach (CPRQuikViewPeriod period in intersectingPeriods)
      {
        var timeLineInterval = new AEDAnalysisIntervalElement();
        timeLineInterval.Time = DateTime.FromOADate(oleTime);
        timeLineInterval.Duration = TimeSpan.FromDays(oleTimeDuration);
        timeLineInterval.Number = number;
        period.AddElement(timeLineInterval);
      }
    }

    /// <summary>
    /// Add AED promted interval
    /// </summary>
    /// <param name="oleTime">The time of the interval start</param>
    /// <param name="oleTimeDuration">The duration of the interval</param>
    public void AddAEDPromptedInterval(double oleTime, double oleTimeDuration)
    {
      List<CPRQuikViewPeriod> intersectingPeriods = FindIntersectingPeriods(oleTime, oleTimeDuration);
      foreach (CPRQuikViewPeriod period in intersectingPeriods)
      {
        var timeLineInterval = new AEDPromptedIntervalElement();
        timeLineInterval.Time = DateTime.FromOADate(oleTime);
        timeLineInterval.Duration = TimeSpan.FromDays(oleTimeDuration);
        period.AddElement(timeLineInterval);
      }
    }

    /// <summary>
    /// Add start event
    /// </summary>
    /// <param name="oleTime">Time of start</param>
    public void AddStartEvent(double oleTime)
    {
      AddTimeLineEvent(oleTime, CPRPeriodicQuikViewGrid.EventColorStart, Localization.EventLabel_Start);
    }

    /// <summary>
    /// Add stop event
    /// </summary>
    /// <param name="oleTime">Time of stop</param>
    public void AddStopEvent(double oleTime)
    {
      AddTimeLineEvent(oleTime, CPRPeriodicQuikViewGrid.EventColorStop, Localization.EventLabel_Stop);
    }

    /// <summary>
    /// Add power on event
    /// </summary>
    /// <param name="oleTime">Time of the power on</param>
    public void AddPowerOnEvent(double oleTime)
    {
      AddTimeLineEvent(oleTime, CPRPeriodicQuikViewGrid.EventColorPowerOn, Localization.EventLabel_PowerOn);
    }

    /// <summary>
    /// Add operator annotation
    /// </summary>
    /// <param name="oleTime">Time of the annotation</param>
    /// <param name="number">The annotation number</param>
    public void AddOperatorAnnotation(double oleTime, int number)
    {
      List<CPRQuikViewPeriod> intersectingPeriods = FindIntersectingPeriods(oleTime, 0);
      foreach (CPRQuikViewPeriod period in intersectingPeriods)
      {
        var annotation = new OperatorAnnotationElement();
        annotation.Time = DateTime.FromOADate(oleTime);
        annotation.Number = number;
        // The flag is copied when the annotation is added. Changing DeviceAnnotationsVisible later
        // neither updates existing annotations nor triggers a relayout.
        annotation.DisaplayAnnotation = DeviceAnnotationsVisible;
        period.AddElement(annotation);
      }
    }

    /// <summary>
    /// Add chest compressions interval
    /// </summary>
    /// <param name="oleTime">The time of the interval start</param>
    /// <param name="oleTimeDuration">The duration of the interval</param>
    public void AddChestCompressionsInterval(double oleTime, double oleTimeDuration)
    {
      List<CPRQuikViewPeriod> intersectingPeriods = FindIntersectingPeriods(oleTime, oleTimeDuration);
      foreach (CPRQuikViewPeriod period in intersectingPeriods)
      {
        var timeLineInterval = new ChestCompressionsIntervalElement();
        timeLineInterval.Time = DateTime.FromOADate(oleTime);
        timeLineInterval.Duration = TimeSpan.FromDays(oleTimeDuration);
        period.AddElement(timeLineInterval);
      }
    }

    /// <summary>
    /// Clears the grid
    /// </summary>
    public void Clear()
    {
      // Removed periods stay subscribed to Period_OnChanged.
      this._periods.Clear();
      _topVisibleLine = 0;
      _visibleLineCount = 0;
      RefreshLayout(true);
    }

    /// <summary>
    ///   Updates the printing status: lines must be shown (printed on adjacent pages as well)
    ///   Used by CodeStat.
    /// </summary>
    public int TopVisibleRow
    {
      get
      {
        return _topVisibleLine;
      }

      set
      {
        if (value >= 0)
        {
          _topVisibleLine = value;
          // Negative values are ignored. Rows are applied using the current VisibleRowCount.
          // RefreshLayout then re-derives both values from line visibility, so the value read back
          // can differ: with VisibleRowCount 0 no row is shown and TopVisibleRow reads back as the
          // total line count.
          UpdateLinesVisibility();
        }
      }
    }

    /// <summary>
    ///   Updates the printing status: lines must be shown (printed on adjacent pages as well)
    ///   Used by CodeStat.
    /// </summary>
    public int VisibleRowCount
    {
      get
      {
        return _visibleLineCount;
      }

      set
      {
        if (value >= 0)
        {
          _visibleLineCount = value;
          // Rows are applied with the current TopVisibleRow, and both values are re-derived
          // afterwards from line visibility.
          UpdateLinesVisibility();
        }
      }
    }

    /// <summary>
    /// Updates lines visibility according to <see cref="TopVisibleRow"/> and <see cref="VisibleRowCount"/>
    /// </summary>
    private void UpdateLinesVisibility()
    {
      int rowsToSkip = _topVisibleLine;
      int rowsToDisplay = _visibleLineCount;
      foreach (CPRQuikViewPeriod period in _periods)
      {
        foreach (var line in period.Lines)
        {
          // Rows are flagged in order across all periods. Example: top 3 and count 4 over 10 rows
          // hides rows 0-2, shows 3-6 and hides 7-9.
          if (rowsToSkip <= 0 && rowsToDisplay > 0)
          {
            line.Visible = true;
            rowsToDisplay--;
          }
          else
          {
            line.Visible = false;
            rowsToSkip--;
          }
        }
      }

      RefreshLayout(false);
    }

    /// <summary>
    ///   Calculates number of rows on the page; used by CodeStat.
    /// </summary>
    /// <param name="topVisibleRow">index of first visible row</param>
    /// <param name="heightInDeviceUnits">printable area page height in device units</param>
    /// <returns>Number of rows that fits the printable area</returns>
    public int CalculateVisibleRows(int topVisibleRow, int heightInDeviceUnits)
    {
      int visibleRows = 0;
      // Rows that fit are the page height minus the 38-pixel column header and the 1-pixel bottom
      // clearance, in whole rows, because integer division drops a partial row.
      // CalculateRequiredHeight uses the same constants, so the two stay consistent.
      int rowsToFit = (heightInDeviceUnits - ColumnHeaderHeight - HorizontalClearance) / CPRQuikViewPeriodLine.Height;

      // topVisibleRow counts rows in order across all periods, whatever their visibility. Periods
      // wholly before it are skipped, and a partly skipped period continues with its remaining
      // rows.
      int toSkip = topVisibleRow;
      foreach (CPRQuikViewPeriod period in _periods)
      {
        int countToShow = period.Lines.Count;
        if (toSkip > 0)
        {
          if (toSkip >= period.Lines.Count)
          {
            toSkip -= period.Lines.Count;
            continue;
          }

          countToShow -= toSkip;
          toSkip = 0;
        }

        // A period is taken whole only while strictly more room remains than its rows. A period
        // that exactly fills the rest of the page goes to the else branch.
        if (rowsToFit > countToShow)
        {
          visibleRows += countToShow;
          rowsToFit -= countToShow;
        }
        else
        {
          // With two or fewer rows left, the period moves to the next page instead of being split,
          // leaving up to MaxEmptyLinesOnThePageEnd blank rows. Example: 10 rows fit and periods
          // have 4, 4 and 3 rows, giving 8. With periods of 4 and 9 rows, 6 rows remain, so 6 rows
          // of the second period are taken, giving 10. The result is 0 when two or fewer rows fit
          // before the first period.
          if (rowsToFit <= MaxEmptyLinesOnThePageEnd)
          {
            // do not respect this period contextual information into account
            break;
          }
          visibleRows += rowsToFit;
          break;
        }
      }

      return visibleRows;
    }

    /// <summary>
    ///   Calculates required grid height (in docUnits, not including top or bottom margins) in order to display complete page.
    ///   Used by CodeStat.
    /// </summary>
    /// <param name="topVisibleRow">The index of first row displayed on the page.</param>
    /// <param name="rowCount">Number of rows displayed on the page.</param>
    /// <returns>The grid height required to show a page fouly.</returns>
    public int CalculateRequiredHeight(int topVisibleRow, int rowCount)
    {
      // Height is rows × line height + 38 header + 1 clearance. Example: 0 rows gives 39.
      return (rowCount * CPRQuikViewPeriodLine.Height) + ColumnHeaderHeight + HorizontalClearance;
    }

    #endregion Methods - public
    #endregion

    public void PrepareForPrinting()
    {
    }

    public void RestoreAfterPrinting()
    {
    }


    public void Dispose()
    {
      if (_cprIconFactory != null)
      {
        _cprIconFactory.Dispose();
        _cprIconFactory = null;
      }
    }

    /// <summary>
    /// Handler of the grid layout refresh
    /// </summary>
    public delegate void LayoutRefreshedDelegate();
  }
}
