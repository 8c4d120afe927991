/*
 * Colour picker control for the background colour, built on LeadConfigControl: picking a colour
 * updates the stored value, the picker button and the preview panel, then notifies listeners.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace ObroRo.CSS.ToolBox.ColorConfig.Controls
{
    internal class BackColorConfigControl : LeadConfigControl
    {
        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            AutoScaleMode = AutoScaleMode.Font;
        }

        /// <summary>
        /// Raised with the picked colour only from OnColorSelect, before the general setting-change
        /// notification; setting BackColor directly does not raise it.
        /// </summary>
        public event ColorChangeHandler OnBackColorChange;

        #region Waveform Color

        public System.Drawing.Color WaveformColor
        {
            get { return _waveformColor; }
            // Stored only; the preview painting here uses the background colour alone.
            set { _waveformColor = value; }
        }

        #endregion

        #region Color properties

        public System.Drawing.Color BackColor
        {
            get { return _backColor; }
            set
            {
                _backColor = value;
                SetButtonColor(_backColor);
                // Invalidating makes PanelPreviewPaint run again with the new colour.
                InvalidatePanel();
            }
        }

        #endregion

        #region Event handling method overrides

        protected override void PanelPreviewPaint(object sender, PaintEventArgs e)
        {
            DrawBackground(e.Graphics, _backColor);
        }

        #endregion

        #region Base Class Method implementations

        protected override System.Drawing.Color GetActiveColor()
        {
            return _backColor;
        }

        protected override void OnColorSelect(System.Drawing.Color newColor)
        {
            // Goes through the property so the button and preview refresh before listeners hear of
            // the change.
            BackColor = newColor;
            if (OnBackColorChange != null)
                OnBackColorChange(newColor);

            RaiseOnSettingChange();
        }
        #endregion
    }
}
