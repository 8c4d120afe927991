/*
 * A user control that pairs a painted caption with a multi-line PrintableTextBox for a comment. It
 * relays the box's comment changes and height changes as its own CommentChanged and
 * LineCountChanged events. It resizes to the height the box asks for and passes its back color
 * down to the box. In print mode it paints the box's text and a thin frame itself.
 */
using System.Windows.Forms;
using System.Drawing;
using System;
using ObroRo.CSS.CPRControls.InternalControls;

namespace ObroRo.CSS.CPRControls.SummaryMeasurements.Controls
{
    internal partial class SummaryMeasurementsCommentCtrl : UserControl, IPrintObject
    {
        public delegate void CommentChangedDelegate(string commentText);
        public delegate void LineCountChangedDeleagte();

        public event CommentChangedDelegate CommentChanged;
        public event LineCountChangedDeleagte LineCountChanged;

        private readonly CPRLabel _commentLabel = new CPRLabel();

        /// <summary>
        /// The caption is not a child control. Only its text and bounds are set here, at x 3 to 86
        /// with the full 25-pixel height, and Draw paints it on every Paint.
        /// </summary>
        public SummaryMeasurementsCommentCtrl()
        {
            InitializeComponent();
            _commentLabel.Text = Resources.Localization.SummaryMeasurementsCommentLabel;
            _commentLabel.Alignment = ContentAlignment.MiddleLeft;
            _commentLabel.Y = 0;
            _commentLabel.Height = 25;
            _commentLabel.X = 3;
            _commentLabel.Width = 83;
            txtComment.CommentChanged += TxtCommentCommentChanged;
            
            txtComment.DesiredHeightChanged += TxtComment_OnDesiredHeightChanged;
        }

        private void TxtComment_OnDesiredHeightChanged(int ctrHieght)
        {
            // Height is updated before listeners are told, so a handler that reads this control's
            // Height sees the new value.
            Height = ctrHieght;
            LineCountChangedDeleagte copy = LineCountChanged;
            if (copy != null)
            {
                copy();
            }
        }

        private void TxtCommentCommentChanged(string commentText)
        {
            CommentChangedDelegate copy = CommentChanged;
            if (copy != null)
            {
                copy(commentText);
            }
        }

        #region Public properties

        public string Comments
        {
            get { return txtComment.Text; }
            // Line endings are unified in this order: first \r\n, then a lone \r, then every \n
            // becomes Environment.NewLine. So "a\rb\r\nc" ends up as three lines. If \r were
            // replaced first, each \r\n would become two breaks. Null becomes an empty string.
            set { txtComment.Text = (value ?? string.Empty).Replace("\r\n", "\n").Replace('\r', '\n').Replace("\n", Environment.NewLine); }
        }

        public int MaxCommentLinesCount
        {
            get { return txtComment.MaxLines; }
            set { txtComment.MaxLines = value; }
        }

        public bool ReadOnly
        {
            get
            {
                return txtComment.ReadOnly;
            }
            set
            {
                txtComment.ReadOnly = value;
            }
        }

        public bool IsPrintMode
        {
            get { return txtComment.IsPrintMode; }
            set { txtComment.IsPrintMode = value; }
        }
        #endregion

        private void Draw(Graphics gr)
        {
            _commentLabel.Draw(gr, txtComment.Font, Brushes.Black);
            if (IsPrintMode)
            {
                Rectangle rect = new Rectangle(txtComment.Left, txtComment.Top, txtComment.Width, txtComment.Height);
                txtComment.Draw(gr, rect);
                // Inflate(2, -1) widens the frame by 2 pixels on each side and shrinks it by 1
                // pixel at top and bottom. With the designer box at (89, 3) sized 290 by 19, the
                // frame is (87, 4) sized 294 by 17.
                rect.Inflate(2, -1);

                // draw frame rectangle
                using (Pen pen = new Pen(Color.Black, 0.1f))
                {
                    gr.DrawRectangle(pen, rect);
                }
            }
        }

        private void OnPaint(object sender, PaintEventArgs e)
        {
            Draw(e.Graphics);
        }

        private void OnBackColorChanged(object sender, EventArgs e)
        {
            txtComment.BackColor = BackColor;
        }
    }
}
