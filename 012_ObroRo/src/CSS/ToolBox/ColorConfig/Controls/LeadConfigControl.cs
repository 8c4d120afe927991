/*
 * User control for picking one lead's trace color and width, with a live preview. The color button
 * opens a ColorDialog seeded by the virtual GetActiveColor. On OK the virtual OnColorSelect stores
 * the color through a property setter, which recolors the button and invalidates the preview, then
 * raises the color and generic setting events. The width trackbar feeds LeadWidth and raises the
 * width and setting events. Painting sets the preview background, draws a grid and a Bezier sample
 * trace; subclasses replace the paint, active-color and selection steps.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CSS.ToolBox.ColorConfig.Controls
{
    internal partial class LeadConfigControl : UserControl
    {
        /// <summary>
        /// Spacing in pixels between the grid lines drawn by DrawGrid.
        /// </summary>
        protected const Int32 GridCellSize = 10;
        protected ColorDialog ColorDialog;
        protected Color _gridColor;
        private String _caption;
        protected Color _waveformColor;
        protected Color _backColor;
        protected Color _textColor;
        private Single _width;

        public LeadConfigControl()
            : this(1, 5)
        {
        }

        /// <summary>
        /// The trackbar limits can only be set after InitializeComponent has created the trackbar;
        /// the parameterless constructor uses 1 to 5.
        /// </summary>
        public LeadConfigControl(Int32 minTraceWidth, Int32 maxTraceWidth)
        {
            InitializeComponent();
            trackBarWidth.Minimum = minTraceWidth;
            trackBarWidth.Maximum = maxTraceWidth;
            InitColorDialog();
        }

        public event ColorChangeHandler OnLeadColorChange;

        public event WidthChangeHandler OnLeadWidthChange;

        public event SettingChangeHandler OnSettingChange;

        public event EventHandler OnColorDialogOpen;

        public event EventHandler OnColorDialogClose;

        public String Caption
        {
            get
            {
                return _caption;
            }

            set
            {
                _caption = value;
                groupBoxLead.Text = _caption;
            }
        }

        public Boolean WidthIsVisible
        {
            get
            {
                return panelWidth.Visible;
            }

            set
            {
                panelWidth.Visible = value;
            }
        }

        public Color WaveformColor
        {
            get
            {
                return _waveformColor;
            }

            set
            {
                _waveformColor = value;
                SetButtonColor(value);
                InvalidatePanel();
            }
        }

        /// <summary>
        /// Hides the inherited BackColor: it drives only the preview panel's color, applied at
        /// paint time by DrawBackground, and leaves the control's own background alone.
        /// </summary>
        public Color BackColor
        {
            get
            {
                return _backColor;
            }

            set
            {
                _backColor = value;
                InvalidatePanel();
            }
        }

        public Color GridColor
        {
            get
            {
                return _gridColor;
            }

            set
            {
                _gridColor = value;
                InvalidatePanel();
            }
        }

        public Color TextColor
        {
            get
            {
                return _textColor;
            }

            set
            {
                _textColor = value;
                InvalidatePanel();
            }
        }

        public Lead_Type LeadType { get; set; }

        /// <summary>
        /// The float width is truncated when pushed to the trackbar, so 2.7 shows as 2; a value
        /// outside the trackbar's Minimum to Maximum range makes the TrackBar throw.
        /// </summary>
        public Single LeadWidth
        {
            get
            {
                return _width;
            }

            set
            {
                _width = value;
                trackBarWidth.Value = (Int32)_width;
                InvalidatePanel();
            }
        }

        /// <summary>
        /// Also sets the flat-style hover and pressed colors, so the button keeps showing the
        /// chosen color in those states.
        /// </summary>
        protected void SetButtonColor(Color newColor)
        {
            buttonColor.BackColor = newColor;
            buttonColor.FlatAppearance.MouseDownBackColor = newColor;
            buttonColor.FlatAppearance.MouseOverBackColor = newColor;
        }

        protected void RaiseOnSettingChange()
        {
            if (OnSettingChange != null)
            {
                OnSettingChange();
            }
        }

        private void InitColorDialog()
        {
            ColorDialog = new ColorDialog();
            // Fills the custom color slots with a gray ramp: with N slots, slot i gets 255/N*i
            // truncated, so for N=16 slot 1 is 15 and slot 15 is 239.
            Int32[] customColors = new Int32[ColorDialog.CustomColors.Length];
            for (int i = 0; i < customColors.Length; i++)
            {
                Byte value = (Byte)((Double)255 / ColorDialog.CustomColors.Length * i);
                customColors[i] = Color.FromArgb(0, value, value, value).ToArgb();
            }
            ColorDialog.CustomColors = customColors;
            // Opens the dialog with the custom color panel expanded.
            ColorDialog.FullOpen = true;
        }

        /// <summary>
        /// Base selection step: updates WaveformColor, raises OnLeadColorChange with it, then
        /// raises OnSettingChange.
        /// </summary>
        protected virtual void OnColorSelect(Color newColor)
        {
            WaveformColor = newColor;
            if (OnLeadColorChange != null)
            {
                OnLeadColorChange(WaveformColor);
            }

            RaiseOnSettingChange();
        }

        protected virtual Color GetActiveColor()
        {
            return _waveformColor;
        }

        protected virtual void ButtonColorClick(Object sender, EventArgs e)
        {
            // The open and close notifications both fire, with null event arguments, and close
            // fires whatever the dialog result; the selection step runs only on OK.
            ColorDialog.Color = GetActiveColor();
            if (OnColorDialogOpen != null)
            {
                OnColorDialogOpen(this, null);
            }

            DialogResult dialogResult = ColorDialog.ShowDialog();
            if (OnColorDialogClose != null)
            {
                OnColorDialogClose(this, null);
            }

            if (dialogResult == DialogResult.OK)
            {
                OnColorSelect(ColorDialog.Color);
            }
        }

        /// <summary>
        /// Assigning LeadWidth from the trackbar writes the same value back and repaints the
        /// preview; the tooltip is then updated to show the current number.
        /// </summary>
        private void TrackBarWidthScroll(Object sender, EventArgs e)
        {
            LeadWidth = trackBarWidth.Value;
            toolTip.SetToolTip(trackBarWidth, trackBarWidth.Value.ToString());

            if (OnLeadWidthChange != null)
            {
                OnLeadWidthChange((Int32)LeadWidth);
            }

            RaiseOnSettingChange();
        }

        protected void InvalidatePanel()
        {
            panelPreview.Invalidate();
        }

        /// <summary>
        /// Draws nothing on the graphics; it only sets the preview panel's BackColor.
        /// </summary>
        protected void DrawBackground(Graphics graphics, Color backColor)
        {
            panelPreview.BackColor = backColor;
        }

        protected void DrawGrid(Graphics graphics, Color gridColor)
        {
            Rectangle clientRect = panelPreview.ClientRectangle;
            Pen gridPen = new Pen(gridColor);
            // Vertical lines go at x = 0, 10, 20, ... while below the width, then horizontal lines
            // likewise; a width of 35 gives lines at 0, 10, 20 and 30.
            for (Int32 i = 0; i < clientRect.Width; i += GridCellSize)
            {
                graphics.DrawLine(gridPen, i, 0, i, clientRect.Height);
            }

            for (Int32 i = 0; i < clientRect.Height; i += GridCellSize)
            {
                graphics.DrawLine(gridPen, 0, i, clientRect.Width, i);
            }
        }

        private void DrawLeadSample(Graphics graphics)
        {
            Rectangle clientRect = panelPreview.ClientRectangle;
            graphics.SmoothingMode = SmoothingMode.HighQuality;

            // Pen width comes from LeadWidth, so the sample trace thickens as the trackbar moves.
            Pen leadPen = new Pen(_waveformColor, _width);
            Single stepX = clientRect.Width / 6f;
            Single centerY = clientRect.Height / 2f;
            Single amplitude = clientRect.Height / 4f;

            // Seven points make two cubic Bezier segments: a start point, then three points per
            // segment. For a 60x40 panel, stepX is 10, centerY 20 and amplitude 10; the first
            // segment runs from (0,20) to (30,20) with controls at y=30, and the second runs on to
            // (60,20) with controls at y=10.
            PointF[] points = new PointF[]
            {
                new PointF(stepX * 0, centerY),
                new PointF(stepX * 1, centerY + amplitude),
                new PointF(stepX * 2, centerY + amplitude),
                new PointF(stepX * 3, centerY),
                new PointF(stepX * 4, centerY - amplitude),
                new PointF(stepX * 5, centerY - amplitude),
                new PointF(stepX * 6, centerY),
            };

            graphics.DrawBeziers(leadPen, points);
        }

        /// <summary>
        /// Order matters: background first, then grid, then the sample trace drawn on top.
        /// </summary>
        protected virtual void PanelPreviewPaint(Object sender, PaintEventArgs e)
        {
            DrawBackground(e.Graphics, _backColor);
            DrawGrid(e.Graphics, _gridColor);
            DrawLeadSample(e.Graphics);
        }
    }
}
