/*
 * A positioned text element that measures and draws itself with GDI+ in inch units. Font size is
 * set in points but kept internally in inches, so it can be passed straight to a Font created in
 * the graphics' inch unit. Measure only grows the height to fit the text, and Draw paints it black
 * inside the Location/Size rectangle. Both skip hidden or empty text and restore the caller's
 * PageUnit afterwards.
 */
using System;
using System.Drawing;

namespace ObroRo.CodeStat.Reports.Reports.Abstract
{
	internal class RenderText : RenderObject
	{
		private const string FontName = "Arial";
		private const int DefaultFontSize = 8;
		/// <summary>
		/// Inches per typographic point (1/72); FontSize multiplies by it on set and divides on
		/// get, so 13 points is stored as about 0.1806 inches.
		/// </summary>
		private const float OneFontPoint = .013888889f;
		private float _fontSizeInternal;

		public RenderText(string content)
			: this(content, PointF.Empty, SizeF.Empty)
		{
		}

		public RenderText(PointF location, SizeF size)
			: this(string.Empty, location, size)
		{
		}

		public RenderText(string content, PointF location, float width)
			: this(content, location, new SizeF (width, 0))
		{
		}

		public RenderText(string content, PointF location, SizeF size)
			: base(location, size)
		{
			// New text defaults to 8-point, regular weight and no horizontal alignment.
			FontSize = DefaultFontSize;
			IsBold = false;
			Content = content;
			HorizontalAlignment = RenderHorizontalTextAlignment.None;
		}

		public RenderHorizontalTextAlignment HorizontalAlignment { get; set; }

		public RenderVerticalTextAlignment VerticalAlignment { get; set; }

		public override void Draw(Graphics graphics)
		{
			if (Hidden)
			{
				return;
			}

			if (string.IsNullOrEmpty(Content))
			{
				return;
			}

			GraphicsUnit original = graphics.PageUnit;
			graphics.PageUnit = GraphicsUnit.Inch;

			var stringFormat = new StringFormat();
			// Unmatched alignment values, such as None, leave StringFormat at its default near
			// alignment.
			if (HorizontalAlignment == RenderHorizontalTextAlignment.Center)
			{
				stringFormat.Alignment = StringAlignment.Center;
			}
			else if (HorizontalAlignment == RenderHorizontalTextAlignment.Left)
			{
				stringFormat.Alignment = StringAlignment.Near;
			}
			else if (HorizontalAlignment == RenderHorizontalTextAlignment.Right)
			{
				stringFormat.Alignment = StringAlignment.Far;
			}

			if (VerticalAlignment == RenderVerticalTextAlignment.Middle)
			{
				stringFormat.LineAlignment = StringAlignment.Center;
			}
			else if (VerticalAlignment == RenderVerticalTextAlignment.Bottom)
			{
				stringFormat.LineAlignment = StringAlignment.Far;
			}
			else if (VerticalAlignment == RenderVerticalTextAlignment.Top)
			{
				stringFormat.LineAlignment = StringAlignment.Near;
			}


			using (var font = new Font(FontName, _fontSizeInternal, IsBold ? FontStyle.Bold : FontStyle.Regular, graphics.PageUnit))
			{
				graphics.DrawString(Content, font, Brushes.Black, new RectangleF(Location, Size), stringFormat);
			}


			graphics.PageUnit = original;
		}

		public string Content { get; set; }

		public int FontSize
		{
			get
			{
				// The quotient is cast to int, which truncates any fraction.
				return (int) (_fontSizeInternal/OneFontPoint);
			}
			
			set
			{
				_fontSizeInternal = value*OneFontPoint;
			}
		}

		public bool IsBold { get; set; }

		public override void Measure(Graphics graphics)
		{
			if (Hidden)
			{
				return;
			}

			if (string.IsNullOrEmpty(Content))
			{
				return;
			}

			GraphicsUnit original = graphics.PageUnit;
			graphics.PageUnit = System.Drawing.GraphicsUnit.Inch;

			using (var font = new Font(FontName, _fontSizeInternal, IsBold ? FontStyle.Bold : FontStyle.Regular, graphics.PageUnit))
			{
				var measured = graphics.MeasureString(Content, font);
				// Width is kept as given and height only grows: a zero-height text takes its
				// measured height, while a 0.2-inch row stays 0.2 unless the text needs more.
				Size = new SizeF (Size.Width, Math.Max (measured.Height, Size.Height));
			}

			graphics.PageUnit = original;
		}
	}
}
