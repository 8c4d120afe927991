/*
 * A user control that shows one summary measurement as label = value, painted by a
 * SummaryMeasurementsItemView, with a hidden text box that appears over the value for editing.
 * Initialize binds the item and must be called before the mouse and edit handlers run, since they
 * use it. Each ItemChanged rebuilds the view and the text-box limits. A click inside the editable
 * value area opens the box. Another click on the control, or loss of focus, closes it and writes
 * the trimmed text back to the item.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObroRo.CSS.CPRControls.InternalControls;

namespace ObroRo.CSS.CPRControls.SummaryMeasurements.Controls
{
    internal partial class SummaryMeasurementsItemCtrl : UserControl, IPrintObject
    {
        private readonly SummaryMeasurementsItemView _itemView = new SummaryMeasurementsItemView();
        private SummaryMeasurementsItem _measurementsItem;

        public SummaryMeasurementsItemCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The change handler is called once here so the control shows the item at once, without
        /// waiting for ItemChanged.
        /// </summary>
        public void Initialize(SummaryMeasurementsItem item)
        {
            _measurementsItem = item;
            _measurementsItem.ItemChanged += MeasurementsItemItemChanged;
            textBoxValue.LostFocus += TextBoxValueLostFocus;
            MeasurementsItemItemChanged(_measurementsItem);
        }

        public SummaryMeasurementsItem SummaryMeasurementsItem
        {
            get { return _measurementsItem; }
        }

        private void MeasurementsItemItemChanged(SummaryMeasurementsItem item)
        {
            // A hidden item skips the rest, so its colors, texts and limits stay as they were
            // until it is visible again.
            Visible = _measurementsItem.Visible;

            if (!_measurementsItem.Visible)
                return;

            BackColor = ColorTranslator.FromOle(_measurementsItem.BackColor);
            _itemView.Initialize(ColorTranslator.FromOle(_measurementsItem.LabelColor),
                                 ColorTranslator.FromOle(_measurementsItem.ValueColor), _measurementsItem.Label,
                                 _measurementsItem.Value, _measurementsItem.ReadOnly);

            // A positive MaxChars caps the character count and turns width limiting off. Zero or
            // less allows 32767 characters and turns LimitTextWidth on instead.
            if (_measurementsItem.MaxChars > 0)
            {
                textBoxValue.MaxLength = _measurementsItem.MaxChars;
                textBoxValue.LimitTextWidth = false;
            }
            else
            {
                textBoxValue.MaxLength = Int16.MaxValue;
                textBoxValue.LimitTextWidth = true;
            }

            Invalidate();
        }

        private void TextBoxValueLostFocus(object sender, EventArgs e)
        {
            SetEditMode(false);
        }

        private void SummaryMeasurementsItemCtrlSizeChanged(object sender, EventArgs e)
        {
            _itemView.OnResized(Size);
        }

        private void SummaryMeasurementsItemCtrlPaint(object sender, PaintEventArgs e)
        {
            _itemView.Draw(e.Graphics);
        }

        private void SummaryMeasurementsItemCtrlMouseMove(object sender, MouseEventArgs e)
        {
            // The I-beam shows only while not editing and over the value rectangle, and HitTest
            // reports that rectangle only for editable items.
            if (textBoxValue.Visible || _itemView.HitTest(e.Location) != SmItemHitPosition.ValueEdit)
                Cursor = Cursors.Default;
            else
                Cursor = Cursors.IBeam;
        }

        private void SummaryMeasurementsItemCtrlMouseClick(object sender, MouseEventArgs e)
        {
            if (!textBoxValue.Visible)
            {
                if (_itemView.HitTest(e.Location) == SmItemHitPosition.ValueEdit)
                    SetEditMode(true);
            }
            else
                SetEditMode(false);
        }

        public void SetEditMode(bool editMode)
        {
            if (editMode)
            {
                if (!textBoxValue.Visible)
                {
                    // The box is positioned before it is shown, with the caret at the start and no
                    // selection.
                    _itemView.LayoutEditingControl(textBoxValue);
                    textBoxValue.Text = _measurementsItem.Value;
                    textBoxValue.Visible = true;
                    textBoxValue.SelectionStart = 0;
                    textBoxValue.SelectionLength = 0;
                    textBoxValue.Select();
                }
            }
            else
            {
                if (textBoxValue.Visible)
                {
                    // The box is hidden first, so a re-entrant call, such as from LostFocus, finds
                    // it already invisible and does nothing. The value is written only when the
                    // trimmed text differs.
                    textBoxValue.Visible = false;
                    textBoxValue.Text = textBoxValue.Text.Trim();

                    if (_measurementsItem.Value != textBoxValue.Text)
                    {
                        _measurementsItem.Value = textBoxValue.Text;
                    }
                }
            }
        }
    }
}
