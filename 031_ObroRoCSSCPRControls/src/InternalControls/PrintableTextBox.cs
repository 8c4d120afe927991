using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObroRo.CSS.CPRControls.InternalControls
{
    /// <summary>
    /// Multi-line text box that asks its parent for the height of its lines (at most MaxLines)
    /// and, in print mode, hides itself so the parent draws its text with Draw.
    /// </summary>
    internal class PrintableTextBox : TextBox
    {
        public delegate void DesiredHeightChangedDelegate(int desiredHeight);
        public delegate void CommentChangedDelegate(string commentText);

        /// <summary>
        /// Raised when the height the text needs changes.
        /// </summary>
        public event DesiredHeightChangedDelegate DesiredHeightChanged;

        /// <summary>
        /// Raised when the text changes.
        /// </summary>
        public event CommentChangedDelegate CommentChanged;

        private bool _isPrintMode;
        private int _maxLines = 1;
        private int _desiredHeight;

        public bool IsPrintMode
        {
            get { return _isPrintMode; }
            set
            {
                _isPrintMode = value;
                // The parent draws the text while printing, so the box itself is not shown.
                Visible = !value;
            }
        }

        public int MaxLines
        {
            get { return _maxLines; }
            set
            {
                _maxLines = value;
                UpdateDesiredHeight();
            }
        }

        public int DesiredHeight
        {
            get { return _desiredHeight; }
            set
            {
                if (_desiredHeight == value) return;
                _desiredHeight = value;
                DesiredHeightChangedDelegate copy = DesiredHeightChanged;
                if (copy != null)
                {
                    copy(value);
                }
            }
        }

        /// <summary>
        /// Draws the text wrapped in rect, as the box shows it.
        /// </summary>
        public void Draw(Graphics gr, Rectangle rect)
        {
            TextRenderer.DrawText(gr, Text, Font, rect, ForeColor, TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            UpdateDesiredHeight();
            CommentChangedDelegate copy = CommentChanged;
            if (copy != null)
            {
                copy(Text);
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateDesiredHeight();
        }

        /// <summary>
        /// One line height per wrapped line of the text, from one line up to MaxLines, plus the
        /// border.
        /// </summary>
        private void UpdateDesiredHeight()
        {
            var size = TextRenderer.MeasureText(Text.Length == 0 ? " " : Text, Font, new Size(Math.Max(1, ClientSize.Width), int.MaxValue),
                TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl);
            var lines = Math.Max(1, Math.Min(MaxLines, (int) Math.Ceiling(size.Height/(double) Font.Height)));
            DesiredHeight = lines*Font.Height + (Height - ClientSize.Height) + 2;
        }
    }
}
