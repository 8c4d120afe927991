using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using ObroRo.CSS.CPRControls.CPRPeriodicQuikView.Graphic.TimeLineElements;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CSS.CPRControls.CPRPeriodicQuikView.Graphic
{
  /// <summary>
  /// Represents individual quikview graphic window whitin analysis or large graphic or delayed events view
  /// </summary>
  internal class CPRQuikViewPeriod : ICPRQuikViewPeriod
  {
    /// <summary>
    /// Changed fires from the Position, Width, StartTime and Duration setters and from AddElement;
    /// Shading, Number and layout changes don't raise it.
    /// </summary>
    public delegate void ChangedDelegate(CPRQuikViewPeriod period);

    public event ChangedDelegate Changed;

    /// <summary>
    /// Additional drawing space to be added in every direction left, rigth, etc.
    /// </summary>
    private const int AdditionalDrawingSpaceLeft = 5;
    /// <summary>
    /// Drawing space beyond the client rectangle keeps markers and labels drawn above or beside a
    /// line from being clipped.
    /// </summary>
    private const int AdditionalDrawingSpaceRight = 5;
    private const int AdditionalDrawingSpaceTop = 14;
    private const int AdditionalDrawingSpaceBottom = 0;

    /// <summary>
    /// Size of control
    /// </summary>
    private Size _size = new Size(1, 1);

    /// <summary>
    /// Size of drawing surface
    /// </summary>
    private Rectangle _drawingRectangle = new Rectangle(0, 0, 1, 1);

    /// <summary>
    /// Time when this line is started
    /// </summary>
    private DateTime _startTime;

    /// <summary>
    /// Duration of this period
    /// </summary>
    private TimeSpan _duration;

    /// <summary>
    /// Duration of a single line (including self)
    /// </summary>
    private TimeSpan _lineDuration;

    /// <summary>
    /// Position of left-top corner on control
    /// </summary>
    private Point _position;

    /// <summary>
    /// Elements to be drawn
    /// </summary>
    private readonly List<ICPRPeriodicQuikViewElement> _elements = new List<ICPRPeriodicQuikViewElement>();

    /// <summary>
    /// Separated lines to be drawn
    /// </summary>
    private readonly List<CPRQuikViewPeriodLine> _lines = new List<CPRQuikViewPeriodLine>();

    /// <summary>
    /// Lines to be shown
    /// </summary>
    private readonly List<CPRQuikViewPeriodLine> _visibleLines = new List<CPRQuikViewPeriodLine>();

    /// <summary>
    /// True if layout opertion are suspended, it's almost always in RS10, because GDI handling is
    /// not completed
    /// </summary>
    private bool _layoutSuspended = true;

    private CPRViewPeriodShading _shading = CPRViewPeriodShading.CPRShadeDefault;

    public void OnChanged()
    {
      if (Changed != null)
      {
        Changed(this);
      }
    }

    /// <summary>
    /// Suspends layout operation until ResumeLayout() called
    /// </summary>
    public void SuspendLayout()
    {
      _layoutSuspended = true;
    }

    /// <summary>
    /// Resumes layout operation
    /// </summary>
    /// <param name="relayoutLines">
    /// If true, lines will be updated according to new initial layout parameters
    /// </param>
    public void ResumeLayout(bool relayoutLines)
    {
      // Layout starts suspended, so no lines exist until the first ResumeLayout.
      _layoutSuspended = false;
      RefreshLayout(relayoutLines);
    }

    /// <summary>
    /// Updates lines, rectnangle size and other stuff
    /// </summary>
    private void RelayoutLines()
    {
      // referring to REQ-964
      var lineDurationRounded = _size.Width/CPRQuikViewPeriodLine.PiontsPer10Sec*10;
      // Integer division keeps whole 10-second blocks, e.g. with 50 points per 10 s, width 600
      // gives 12 blocks, 120 s per line.
      _lineDuration = TimeSpan.FromSeconds(lineDurationRounded);

      int linesCount = 1;

      // A width below one block gives a zero line duration; then one line covers the whole period,
      // avoiding a division by zero.
      if (_lineDuration.TotalSeconds > 0)
      {
        // Get full number of lines + one line that is potentially not full
        linesCount = (int)Math.Ceiling(_duration.TotalSeconds / _lineDuration.TotalSeconds);
      }

      // e.g. duration 250 s with 120 s lines gives ceil(2.08) = 3 lines; a zero duration gives no
      // lines.
      _lines.Clear();
      _visibleLines.Clear();
      for (int i = 0; i < linesCount; i++)
      {
        DateTime lineStartTime = GetLineStartTime(i);
        TimeSpan lineDuration = _lineDuration;
        // The last line takes the remainder, e.g. 250 - 240 = 10 s; with an exact multiple it is a
        // full line.
        if (i == linesCount - 1)
        {
          lineDuration = _duration - (lineStartTime - _startTime);
        }
        _lines.Add(new CPRQuikViewPeriodLine(lineStartTime, lineDuration));
      }
    }

    private void RefreshLayout(bool relayoutLines)
    {
      // A relayout request made while suspended is dropped, not remembered; ResumeLayout(true)
      // rebuilds the lines.
      if (_layoutSuspended)
      {
        return;
      }

      if (relayoutLines)
      {
        RelayoutLines();
      }

      // Height counts only visible lines, but elements are laid out against all lines.
      _visibleLines.Clear();

      foreach(CPRQuikViewPeriodLine line in _lines)
      {
        if (line.Visible)
        {
          _visibleLines.Add(line);
        }
      }

      // Setup height
      _size.Height = CPRQuikViewPeriodLine.Height*_visibleLines.Count;

      // Setup elements for drawing
      ReadOnlyCollection<CPRQuikViewPeriodLine> readOnlyLines = Lines;
      foreach (ICPRPeriodicQuikViewElement element in _elements)
      {
        element.SetLayout(readOnlyLines, _size.Width, _lineDuration);
      }

      // The drawing rectangle is the client rectangle widened 5 px on each side and raised 14 px
      // at the top.
      _drawingRectangle = ClientRectangle;
      _drawingRectangle.X -= AdditionalDrawingSpaceLeft;
      _drawingRectangle.Width += (AdditionalDrawingSpaceLeft + AdditionalDrawingSpaceRight);
      _drawingRectangle.Y -= AdditionalDrawingSpaceTop;
      _drawingRectangle.Height += AdditionalDrawingSpaceTop + AdditionalDrawingSpaceBottom;
    }

    internal ReadOnlyCollection<CPRQuikViewPeriodLine> Lines
    {
      get { return _lines.AsReadOnly(); }
    }

    internal ReadOnlyCollection<CPRQuikViewPeriodLine> VisibleLines
    {
      get { return _visibleLines.AsReadOnly(); }
    }

    /// <summary>
    /// Top-left position of control
    /// </summary>
    internal Point Position
    {
      get { return _position; }
      set
      {
        _position = value;
        OnChanged();
      }
    }

    /// <summary>
    /// Height of control
    /// </summary>
    internal int Height
    {
      // A little bit counterintuitively, i know, but actually Height is property of _size
      get { return _size.Height; }
    }

    /// <summary>
    /// Width of control
    /// </summary>
    internal int Width
    {
      // A little bit counterintuitively, i know, but actually Width is property of _size
      get { return _size.Width; }
      set
      {
        // Width is trimmed down to a whole number of 10-second blocks, e.g. 637 with 50 points per
        // block becomes 600.
        _size.Width = value;
        // This is needed because we know BPMpix needs this
        _size.Width -= value % CPRQuikViewPeriodLine.PiontsPer10Sec;
        OnChanged();
      }
    }

    /// <summary>
    /// Size of control
    /// </summary>
    internal Rectangle ClientRectangle
    {
      get { return new Rectangle(_position, _size); }
    }

    internal Rectangle DrawingRectangle
    {
      get { return _drawingRectangle; }
    }

    #region Public implementation of ICPRQuikViewPeriod

    public int LinesCount
    {
      get
      {
        return _lines.Count;
      }
    }

    public double StartTime
    {
      // Times are exchanged as OLE Automation dates in days for COM callers; Duration is in days
      // too, e.g. 60 s is 1/1440.
      get { return _startTime.ToOADate(); }
      set
      {
        _startTime = DateTime.FromOADate(value);
        OnChanged();
      }
    }

    public double Duration
    {
      get { return _duration.TotalDays; }
      set
      {
        _duration = TimeSpan.FromDays(value);
        OnChanged();
      }
    }

    public int Number { get; set; }

    /// <summary>
    /// Period background shading type. Shading determines
    /// the opacity of a period. When a gray shaded period is
    /// overlapped by another period, the data in the original period will not be shown
    /// </summary>
    public CPRViewPeriodShading Shading
    {
      get
      {
        return _shading;
      }
      set
      {
        _shading = value;
      }
    }

    /// <summary>
    /// Elements of time line
    /// </summary>
    public ReadOnlyCollection<ICPRPeriodicQuikViewElement> Elements
    {
      get
      {
        return _elements.AsReadOnly();
      }
    }

    /// <summary>
    /// The new element gets no layout until the next RefreshLayout.
    /// </summary>
    public void AddElement(ICPRPeriodicQuikViewElement element)
    {
      _elements.Add(element);
      OnChanged();
    }

    /// <summary>
    /// Returns start time of period separated line
    /// </summary>
    public DateTime GetLineStartTime(int lineIndex)
    {
      // Same line start as used when the lines are built: start plus index times line duration.
      return _startTime + TimeSpan.FromSeconds(_lineDuration.TotalSeconds * lineIndex);
    }

    /// <summary>
    /// Reutrns time of the time period element hit 
    /// Default return is DateTime.MinValue if hit was not times pick with valid time
    /// </summary>
    public DateTime HitPosition(Point location)
    {
      Point locationNormalized = location;
      locationNormalized.X -= _position.X;
      locationNormalized.Y -= _position.Y;

      // y picks the visible line; x as a fraction of the width scales into the line duration, e.g.
      // x 150 of width 600 on a 120 s line is 30 s.
      int lineIndex = locationNormalized.Y / CPRQuikViewPeriodLine.Height;
      TimeSpan offsetInLine = TimeSpan.FromSeconds(_lineDuration.TotalSeconds * ((double) locationNormalized.X / _size.Width));

      // Below the last visible line the result is default(DateTime), i.e. DateTime.MinValue.
      if (lineIndex >= _visibleLines.Count)
      {
        // It is odd but it's not out of period anyway, just silently ignoring the odd
        return default(DateTime);
      }

      return _visibleLines[lineIndex].StartTime + offsetInLine;
    }

    /// <summary>
    /// Draws all lines of this period
    /// </summary>
    public void Draw(Graphics gr, CprIconFactory cprIconFactory)
    {
      // Clip and translation are undone afterwards so other periods draw unaffected; the clip is
      // set before translating, so it is in control coordinates.
      GraphicsState state = gr.Save();

      gr.SetClip(DrawingRectangle);
      gr.TranslateTransform(_position.X, _position.Y);

      foreach (ICPRPeriodicQuikViewElement e in _elements)
      {
        e.Draw(gr, cprIconFactory);
      }

      gr.Restore(state);
    }

    #endregion
  }
}
