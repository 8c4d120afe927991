/*
 * A lead configuration control specialised for the grid colour. Its preview paints the background
 * and then the grid. Picking a colour sets the grid colour, notifies OnGridColorChange subscribers
 * and then raises the general setting-change notification. WaveformColor is only stored here and
 * does not trigger a repaint.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ObroRo.CSS.ToolBox.ColorConfig.Controls
{
    internal class GridConfigControl : LeadConfigControl
    {
        public event ColorChangeHandler OnGridColorChange;

        #region Behavior Overrides

        protected override void PanelPreviewPaint(object sender, PaintEventArgs e)
        {
            DrawBackground(e.Graphics, _backColor);
            DrawGrid(e.Graphics, GridColor);
        }

        #endregion

        #region Properties

        public Color WaveformColor
        {
            get
            {
                return _waveformColor;
            }

            set
            {
                _waveformColor = value;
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
                // Setting the grid colour keeps the picker button and the preview in step with the
                // stored value.
                SetButtonColor(_gridColor);
                InvalidatePanel();
            }
        }

        #endregion

        #region Utility Methods

        protected override Color GetActiveColor()
        {
            return _gridColor;
        }

        protected override void OnColorSelect(Color newColor)
        {
            GridColor = newColor;

            // The delegate is copied to a local first, so a subscriber detaching between the null
            // check and the call cannot make the call fail.
            var handlers = OnGridColorChange;
            if (handlers != null)
            {
                handlers(newColor);
            }

            RaiseOnSettingChange();
        }

        #endregion
    }
}
