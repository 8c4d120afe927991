using System;

using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using System.Runtime.InteropServices;

using ObroRo.CSS.CPRControls.Trend.Graphic;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CSS.CPRControls.Trend.Controls
{
	#region ITrendEvents interface - Trend events

	/// <summary>
	/// Trend events
	/// </summary>
	[Guid("97066E51-6BF0-467b-912A-DBB70EBC12D4")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[ComVisible(true)]
	public interface ITrendEvents
	{
		/// <summary>
		/// On navigate event: the data view is clicked corresponding to device_time position.
		/// </summary>
		/// <param name="position_device_time">the navigation point device time</param>
		[DispId(1)]
		void Navigate(DateTime position_device_time);

		/// <summary>
		/// On right button up event
		/// </summary>
		[DispId(2)]
		void RButtonUp();

		/// <summary>
		/// On right button down event
		/// </summary>
		[DispId(3)]
		void RButtonDown();
	}

	#endregion
	
	#region ITrend interface

	/// <summary>
	/// Trend control
	/// </summary>
	[Guid("62918FE0-4155-4250-84C4-E73F2719E925")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[ComVisible(true)]
	public interface ITrend: IPrintObject
	{
		#region ITrend Methods
		/// <summary>
		/// Hosts may bind by this DispId, so changing it breaks existing callers.
		/// </summary>
		[DispId(1)]
		void Invalidate([In] bool invalidateChildren);
		
		#endregion
	}

	#endregion

	#region TrendControl class

	/// <summary>
	/// Trend user control
	/// </summary>
	[Guid("BEF89361-B48C-4CAD-93F6-AD5DF54C7AFE")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComSourceInterfaces(typeof(ITrendEvents))]
	[ComVisible(true)]
	[ProgId("Rs10v1CPRControls.Trend")]
    public partial class TrendControl : UserControl,
												ITrend
	{
        #region COM Registration Functions

		/// <summary>
		/// Registers class
		/// </summary>
		[ComRegisterFunction]
		public static void RegisterClass(String key)
		{
			// Called during COM registration of the assembly, with the registry key for this
			// class.
			ObroRo.CSS.ToolBox.ActiveXHelper.RegisterClass(key, System.Reflection.Assembly.GetExecutingAssembly());
		}

		/// <summary>
		/// Unregisters class
		/// </summary>
		[ComUnregisterFunction]
		public static void UnregisterClass(String key)
		{
			ObroRo.CSS.ToolBox.ActiveXHelper.UnregisterClass(key);
		}

        #endregion
        
        #region Trend notifications

		/// <summary>
		/// Constructs navigate event
		/// </summary>
		public event NavigateDelegate Navigate;
		/// <summary>
		/// Constructs on Right button up event
		/// </summary>
		public event RButtonUpDelegate RButtonUp;
		/// <summary>
		/// Constructs on Right button down event
		/// </summary>
		public event RButtonDownDelegate RButtonDown;
		
		#endregion

		private readonly TrendView _view = new TrendView();
		private bool _layoutSuspended;

		/// <summary>
		/// Constructs control
		/// </summary>
		public TrendControl()
		{
            InitializeComponent();

			// Builds the layout cache right away. Draw, HitTest and the mouse handlers read its
			// pens, labels and timeline without null checks, so it must exist before the first
			// paint or mouse move.
			_view.Refresh(this.ClientRectangle);
		}

		private void RefreshLayout()
		{
			// Every setter and Add method ends here, so each change rebuilds all pens, fonts and
			// labels. Exceptions go to a message box instead of out to the COM host.
			try
			{
				// While suspended, setters only store values in the view. The cache keeps the old
				// layout until ResumeControlLayout rebuilds it once.
				if (!_layoutSuspended)
				{
					_view.Refresh(this.ClientRectangle);
					this.Invalidate();
				}
			}
			catch (Exception ex)
			{
				ShowErrorInfo(ex);
			}
		}

		private static void ShowErrorInfo(Exception ex)
		{
			// Any failure while formatting or showing the message is swallowed, so reporting an
			// error never throws into the host.
			try
			{
				string str = string.Format(Resources.Localization.exceptionHandlerMessage, ex.Source, ex.Message, ex.StackTrace);
				string title = string.Format(Resources.Localization.exceptionHandlerTitle, ex.Source);
				MessageBox.Show(str, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch
			{
				// supress original exception
			}
		}

        #region ITrend Members

		/// <summary>
		/// Gets or sets the session start device time
		/// </summary>
		public DateTime StartDeviceTime
		{
			get
			{
				return _view.StartDeviceTime;
			}

			set
			{
				_view.StartDeviceTime = value;
				RefreshLayout();
			}
		}
		
		/// <summary>
		/// Gets or sets the time duration of shown period
		/// </summary>
		public double DurationOLE
		{
			get
			{
				// Durations cross the COM boundary as days, like OLE dates. One minute is 1/1440,
				// about 0.000694.
				return _view.Duration.TotalDays;
			}

			set
			{
				_view.Duration = TimeSpan.FromDays(value);
				RefreshLayout();
			}
		}
		
		/// <summary>
		/// Gets or sets shown time adjustment
		/// </summary>
		public double TimeAdjustmentOLE
		{
			get
			{
				return _view.TimeAdjustment.TotalDays;
			}

			set
			{
				// The adjustment only shifts the time labels in start-time mode. The timeline and
				// the times passed to Navigate stay in unadjusted device time.
				_view.TimeAdjustment = TimeSpan.FromDays(value);
				RefreshLayout();
			}
		}
		
		/// <summary>
		/// Gets time display mode: start time or duration
		/// </summary>
		public DisplayTimeMode TimeDisplayMode
		{
			get
			{
				return _view.TimeDisplayMode;
			}

			set
			{
				_view.TimeDisplayMode = value;
				RefreshLayout();
			}
		}
		
		/// <summary>
		/// Gets or sets the trend title
		/// </summary>
		public String Title
		{
			get
			{
				return _view.Title;
			}

			set
			{
				_view.Title = value;
				RefreshLayout();
			}
		}
		
		/// <summary>
		/// Gets or sets the trend's expected time between values
		/// </summary>
		public double ExpectedTimeBetweenValuesOLE
		{
			get
			{
				return _view.ExpectedValuesDistance.TotalDays;
			}

			set
			{
				_view.ExpectedValuesDistance = TimeSpan.FromDays(value);
				RefreshLayout();
			}
		}
		
		/// <summary>
		/// Gets or sets trend's border colour
		/// </summary>
		public int BorderColorOLE
		{
			get
			{
				// OLE colors are BGR integers, so Color.Red becomes 255 (0x0000FF).
				return ColorTranslator.ToOle(_view.BorderColor);
			}

			set
			{
				_view.BorderColor = ColorTranslator.FromOle(value);
				RefreshLayout();
			}
		}
		
		/// <summary>
		/// Gets or sets trend's grid color
		/// </summary>
		public int GridColorOLE
		{
			get
			{
				return ColorTranslator.ToOle(_view.GridColor);
			}

			set
			{
				_view.GridColor = ColorTranslator.FromOle(value);
				RefreshLayout();
			}
		}
		
		/// <summary>
		/// Gets or sets trend's values colors
		/// </summary>
		public int ValueBarColorOLE
		{
			get
			{
				return ColorTranslator.ToOle(_view.ValueBarColor);
			}

			set
			{
				_view.ValueBarColor = ColorTranslator.FromOle(value);
				RefreshLayout();
			}
		}
		
		/// <summary>
		/// Gets or sets trend's period color light
		/// </summary>
		public int PeriodColorLightOLE
		{
			get
			{
				return ColorTranslator.ToOle(_view.PeriodColorLight);
			}

			set
			{
				_view.PeriodColorLight = ColorTranslator.FromOle(value);
				RefreshLayout();
			}
		}
		
		/// <summary>
		/// Gets or sets trend's period color dark
		/// </summary>
		public int PeriodColorDarkOLE
		{
			get
			{
				return ColorTranslator.ToOle(_view.PeriodColorDark);
			}

			set
			{
				_view.PeriodColorDark = ColorTranslator.FromOle(value);
				RefreshLayout();
			}
		}
		
		/// <summary>
		/// Gets or sets trend's background color
		/// </summary>
		public int BackgroundColorOLE
		{
			get
			{
				return ColorTranslator.ToOle(this.BackColor);
			}

			set
			{
				// BackColor fills the background before Paint. The view keeps its own copy only to
				// compare it with the grid color.
				this.BackColor = ColorTranslator.FromOle(value);
				_view.BackgroundColor = this.BackColor;
				RefreshLayout();
			}
		}
		
		/// <summary>
		/// Gets NoData flag
		/// </summary>
		public bool NoData
		{
			get
			{
				return _view.NoData;
			}
		}
		
		/// <summary>
		/// Suspends redrawing
		/// </summary>
		public void SuspendControlLayout()
		{
			// This also stops Paint from drawing the view, so only the background shows until the
			// control is resumed.
			_layoutSuspended = true;
		}
		
		/// <summary>
		/// Resumes redrawing
		/// </summary>
		public void ResumeControlLayout()
		{
			try
			{
				_layoutSuspended = false;
				RefreshLayout();
			}
			catch (Exception ex)
			{
				ShowErrorInfo(ex);
			}
		}

		/// <summary>
		/// Adds CPR period 
		/// </summary>
		/// <param name="startDeviceTime">Defibrillator time when period start</param>
		/// <param name="oleTimeDuration">Duration of CPR period</param>
		/// <param name="number">CPR period number</param>
		/// <param name="periodShading">Type of period shading</param>
		public void AddCPRPeriod(System.DateTime startDeviceTime, double oleTimeDuration, Int32 number, CPRViewPeriodShading periodShading)
		{
			try
			{
				// oleTimeDuration is in days, the same as DurationOLE.
				var period = new TrendPeriod(startDeviceTime, TimeSpan.FromDays(oleTimeDuration), number, periodShading);
				_view.AddPeriod(period);
				RefreshLayout();
			}
			catch (Exception ex)
			{
				ShowErrorInfo(ex);
			}
		}

		/// <summary>
		/// Adds trend value
		/// </summary>
		/// <param name="deviceTime">Value's Defibrillator time</param>
		/// <param name="valueLow">Value to draw. valueLow &lt;= valueHigh. Value drawn equals to (valueLow+valueHigh)/2.</param>
		/// <param name="valueHigh">Value to draw. valueLow &lt;= valueHigh. Value drawn equals to (valueLow+valueHigh)/2.</param>
		public void AddTrendValue(System.DateTime deviceTime, double valueLow, double valueHigh)
		{
			try
			{
				var value = new TrendValue(deviceTime, valueLow, valueHigh);
				_view.AddValue(value);
				RefreshLayout();
			}
			catch (Exception ex)
			{
				ShowErrorInfo(ex);
			}
		}

		/// <summary>
		/// Set trend scale
		/// </summary>
		/// <param name="minValue">Lower end of the values range</param>
		/// <param name="maxValue">Higher end of the values range</param>
		public void SetScale(double minValue, double maxValue)
		{
			try
			{
				var scale = new TrendScale(minValue, maxValue);
				_view.SetScale(scale);
				RefreshLayout();
			}
			catch (Exception ex)
			{
				ShowErrorInfo(ex);
			}
		}

		/// <summary>
		/// Clear trend values
		/// </summary>
		public void ClearTrendValues()
		{
			try
			{
				_view.ClearTrendValues();
				RefreshLayout();
			}
			catch (Exception ex)
			{
				ShowErrorInfo(ex);
			}
		}
		
		/// <summary>
		/// Clears list of CPR periods
		/// </summary>
		public void ClearCPRPeriods()
		{
			try
			{
				_view.ClearCPRPeriods();
				RefreshLayout();
			}
			catch (Exception ex)
			{
				ShowErrorInfo(ex);
			}
		}

		#endregion

		private void TrendControlPaint(object sender, PaintEventArgs e)
		{
			if (!_layoutSuspended)
			{
				var gr = e.Graphics;

				// Save/Restore keeps the clip set here from leaking into later drawing on the same
				// Graphics.
				var saveState = gr.Save();

				// The view draws all its parts, and the clip keeps pixels outside the invalidated
				// area untouched.
				gr.SetClip(e.ClipRectangle);
				_view.Draw(gr);

				gr.Restore(saveState);
			}
		}

		private void TrendControlSizeChanged(object sender, EventArgs e)
		{
			RefreshLayout();
		}

		private void TrendControlMouseMove(object sender, MouseEventArgs e)
		{
            // A cross cursor marks the points where a left click will navigate.
            this.Cursor = _view.HitTest(e.Location) == CPRHitPosition.Navigation ? Cursors.Cross : Cursors.Default;
		}

		private void TrendControlMouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
                // HitTest is checked first because HitPosition returns default(DateTime) for a
                // point outside the timeline.
                if (_view.HitTest(e.Location) == CPRHitPosition.Navigation)
				{
                    // Null when no handler or COM sink is attached. ComSourceInterfaces pairs
                    // these events with the ITrendEvents methods by name, so the event names must
                    // stay as they are.
                    if (Navigate != null)
					{
						Navigate(_view.HitPosition(e.Location));
					}
				}
			}
			else if (e.Button == MouseButtons.Right)
			{
				if (RButtonUp != null)
				{
					RButtonUp();
				}
			}
		}

		private void TrendControlMouseDown(object sender, MouseEventArgs e)
		{
			// Only the right button reports both down and up. The left button acts on release
			// only, in MouseUp.
			if (e.Button == MouseButtons.Right)
			{
				if (RButtonDown != null)
				{
					RButtonDown();
				}
			}
		}
    }

	#endregion
}
