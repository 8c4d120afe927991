/*
 * Lays out and paints a label, an equals sign and a value in one row for
 * SummaryMeasurementsItemCtrl, and tells it where the editable value area is. Initialize must run
 * before Draw, since it creates the font and brushes that Draw uses. OnResized sets the positions
 * that Draw, HitTest and LayoutEditingControl depend on.
 */
using System.Drawing;
using System.Windows.Forms;
using ObroRo.CSS.CPRControls.InternalControls;

namespace ObroRo.CSS.CPRControls.SummaryMeasurements.Controls
{
    internal class SummaryMeasurementsItemView
    {
        private const float FontSizePx = 11f;
        private const string FontName = "Arial";

        private Font _font;
        private SolidBrush _labelBrush;
        private SolidBrush _valueBrush;

        private readonly CPRLabel _label = new CPRLabel();
        private readonly CPRLabel _equalitySign = new CPRLabel();
        private readonly CPRLabel _value = new CPRLabel();
        private Rectangle _valueRect;

        private bool _itemIsReadOnly = true;

        /// <summary>
        /// Called on every item change. The previous font and brushes are disposed before new ones
        /// are created, so repeated calls do not pile up old GDI objects.
        /// </summary>
        public void Initialize(Color labelColor, Color valueColor, string label, string value, bool itemIsReadOnly)
        {
            _itemIsReadOnly = itemIsReadOnly;

            if (_font != null)
                _font.Dispose();
            _font = new Font(FontName, FontSizePx, GraphicsUnit.Pixel);

            if (_labelBrush != null)
            {
                _labelBrush.Dispose();
            }
            if (_valueBrush != null)
            {
                _valueBrush.Dispose();
            }
            _labelBrush = new SolidBrush(labelColor);
            _valueBrush = new SolidBrush(valueColor);

            _label.Text = label;
            _label.Alignment = ContentAlignment.MiddleLeft;

            _equalitySign.Text = "=";
            _equalitySign.Alignment = ContentAlignment.MiddleCenter;

            _value.Text = value;
            _value.Alignment = ContentAlignment.MiddleLeft;
        }

        /// <summary>
        /// Layout the element
        /// </summary>
        public void OnResized(Size newSize)
        {
            const int labelWidth = 121;
            const int eqWidth = 15;
            const int valueWidth = 102;
            const int gap = 3;
            const int valueInset = 3;

            _label.Y = 0;
            _label.Height = newSize.Height;
            _equalitySign.Y = 0;
            _equalitySign.Height = newSize.Height;
            _value.Y = 0;
            _value.Height = newSize.Height;

            // Columns are placed from right to left. For a 220 by 26 control, the value starts at
            // x 114 with width 102, the equals sign at 96 with width 15, and the label takes the
            // rest, from x 3 with width 90.
            var currX = newSize.Width - 1;
            currX -= gap;
            currX -= valueWidth;
            _value.X = currX;
            _value.Width = valueWidth;
            _valueRect = _value.ClientRectangle;
            // The value rectangle is inset 3 pixels at top and bottom, so a 26-pixel row gives y 3
            // and height 20. It is the frame drawn for editable items and the area HitTest
            // accepts.
            _valueRect.Y = valueInset;
            _valueRect.Height = newSize.Height - valueInset - valueInset;

            currX -= gap;
            currX -= eqWidth;
            _equalitySign.X = currX;
            _equalitySign.Width = eqWidth;

            currX -= gap;
            currX -= gap;
            _label.X = gap;
            _label.Width = currX;
        }

        public void Draw(Graphics g)
        {
            _label.Draw(g, _font, _labelBrush);
            _equalitySign.Draw(g, _font, _labelBrush);
            _value.Draw(g, _font, _valueBrush);

            if (!_itemIsReadOnly)
                g.DrawRectangle(Pens.Black, _valueRect);
        }

        public SmItemHitPosition HitTest(Point location)
        {
            // Read-only items never report ValueEdit, so clicks never start editing on them.
            if (!_itemIsReadOnly && _valueRect.Contains(location))
                return SmItemHitPosition.ValueEdit;

            return SmItemHitPosition.Undefined;
        }

        public void LayoutEditingControl(Control editingControl)
        {
            editingControl.Location = _valueRect.Location;
            editingControl.Size = _valueRect.Size;

            // The editor sits 2 pixels right and 3 pixels down inside the frame and shrinks by the
            // same amounts, so its right and bottom edges stay in place.
            editingControl.Left += 2;
            editingControl.Width -= 2;
            editingControl.Top += 3;
            editingControl.Height -= 3;
        }

    }
}
