using System.Drawing;
using System.Windows.Forms;
using ObroRo.CSS.ToolBox.ColorConfig.Controls;

namespace ObroRo.CSS.ToolBox.ColorConfig.Dialogs
{
    /// <summary>
    /// Lead colour control that edits the text colour. Its preview paints the background and a
    /// sample text.
    /// </summary>
    internal class TextColorControl : LeadConfigControl
    {
        public event ColorChangeHandler OnTextColorChange;

        #region Behavior Overrides

        protected override void PanelPreviewPaint(object sender, PaintEventArgs e)
        {
            DrawBackground(e.Graphics, _backColor);
            using (var brush = new SolidBrush(_textColor))
            {
                e.Graphics.DrawString(Caption, Font, brush, 2, 2);
            }
        }

        #endregion

        #region Properties

        public Color TextColor
        {
            get
            {
                return _textColor;
            }

            set
            {
                _textColor = value;
                SetButtonColor(_textColor);
                InvalidatePanel();
            }
        }

        #endregion

        #region Utility Methods

        protected override Color GetActiveColor()
        {
            return _textColor;
        }

        protected override void OnColorSelect(Color newColor)
        {
            // The button and preview are updated before listeners are told, as in GridConfigControl.
            TextColor = newColor;

            var handlers = OnTextColorChange;
            if (handlers != null)
            {
                handlers(newColor);
            }

            RaiseOnSettingChange();
        }

        #endregion
    }
}
