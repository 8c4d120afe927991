// Part of the Microsoft ReportViewer stand-in: writes one page as an Enhanced Metafile (EMF records: header, font,
// pen, text, line, rectangle, end of file), in a 600-dpi reference device the size of the page. Character advances
// are measured through System.Drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

namespace Microsoft.Reporting.WinForms.Rendering
{
    internal sealed class EmfWriter
    {
        private const int Dpi = 600;
        private const int EmrHeader = 1;
        private const int EmrEof = 14;
        private const int EmrSetBkMode = 18;
        private const int EmrSetTextAlign = 22;
        private const int EmrSetTextColor = 24;
        private const int EmrMoveToEx = 27;
        private const int EmrSelectObject = 37;
        private const int EmrCreatePen = 38;
        private const int EmrDeleteObject = 40;
        private const int EmrRectangle = 43;
        private const int EmrLineTo = 54;
        private const int EmrExtCreateFontIndirectW = 82;
        private const int EmrExtTextOutW = 84;
        private const int Transparent = 1;
        private const int TextAlignLeftTop = 0;
        private const int GraphicsModeCompatible = 1;
        private const int EtoClipped = 4;
        private const uint NullBrush = 0x80000005;
        private const uint DefaultGuiFont = 0x80000011;
        private const int PenHandle = 1;
        private const int FontHandle = 2;

        private static readonly Dictionary<Tuple<char, int, bool>, int> AdvanceCache = new Dictionary<Tuple<char, int, bool>, int>();
        private static readonly object CacheLock = new object();

        private readonly MemoryStream _records = new MemoryStream();
        private readonly BinaryWriter _writer;
        private readonly int _width;
        private readonly int _height;
        private readonly float _widthInches;
        private readonly float _heightInches;
        private int _recordCount;

        public EmfWriter(float widthInches, float heightInches)
        {
            _writer = new BinaryWriter(_records);
            _widthInches = widthInches;
            _heightInches = heightInches;
            _width = ToDevice(widthInches);
            _height = ToDevice(heightInches);

            Record(EmrSetBkMode, Transparent);
            Record(EmrSetTextAlign, TextAlignLeftTop);
            Record(EmrSetTextColor, 0);
            // A black pen a point wide, and no fill for rectangles.
            Record(EmrCreatePen, PenHandle, 0, Dpi / 72, 0, 0);
            Record(EmrSelectObject, PenHandle);
            Record(EmrSelectObject, unchecked((int)NullBrush));
        }

        public void DrawLine(float x1, float y1, float x2, float y2)
        {
            Record(EmrMoveToEx, ToDevice(x1), ToDevice(y1));
            Record(EmrLineTo, ToDevice(x2), ToDevice(y2));
        }

        public void DrawRectangle(float x, float y, float width, float height)
        {
            Record(EmrRectangle, ToDevice(x), ToDevice(y), ToDevice(x + width), ToDevice(y + height));
        }

        /// <summary>One line of text in its box (clipped to it), aligned Left, Center or Right.</summary>
        public void DrawText(string text, float x, float y, float width, float height, float fontSizePoints, bool bold, string textAlign)
        {
            if (string.IsNullOrEmpty(text))
                return;
            int fontHeight = Math.Max(1, (int)Math.Round(fontSizePoints * Dpi / 72f));
            var advances = new int[text.Length];
            int textWidth = 0;
            for (int i = 0; i < text.Length; i++)
            {
                advances[i] = Advance(text[i], fontHeight, bold);
                textWidth += advances[i];
            }
            int left = ToDevice(x), top = ToDevice(y), right = ToDevice(x + width), bottom = ToDevice(y + height);
            int referenceX = textAlign == "Center" ? left + (right - left - textWidth) / 2
                : textAlign == "Right" ? right - textWidth : left;

            WriteFont(fontHeight, bold);
            Record(EmrSelectObject, FontHandle);

            var chars = Encoding.Unicode.GetBytes(text);
            int paddedLength = (chars.Length + 3) & ~3;
            const int stringOffset = 76;
            int size = stringOffset + paddedLength + 4 * text.Length;
            _writer.Write(EmrExtTextOutW);
            _writer.Write(size);
            WriteRectangle(left, top, right, bottom);
            _writer.Write(GraphicsModeCompatible);
            _writer.Write(1f);
            _writer.Write(1f);
            _writer.Write(referenceX);
            _writer.Write(top);
            _writer.Write(text.Length);
            _writer.Write(stringOffset);
            _writer.Write(EtoClipped);
            WriteRectangle(left, top, right, bottom);
            _writer.Write(stringOffset + paddedLength);
            _writer.Write(chars);
            _writer.Write(new byte[paddedLength - chars.Length]);
            foreach (var advance in advances)
                _writer.Write(advance);
            _recordCount++;

            Record(EmrSelectObject, unchecked((int)DefaultGuiFont));
            Record(EmrDeleteObject, FontHandle);
        }

        /// <summary>The whole metafile: header, the records, end of file.</summary>
        public byte[] ToArray()
        {
            Record(EmrEof, 0, 16, 20);
            const int headerSize = 108;
            var result = new MemoryStream();
            var header = new BinaryWriter(result);
            header.Write(EmrHeader);
            header.Write(headerSize);
            WriteRectangle(header, 0, 0, _width - 1, _height - 1);
            WriteRectangle(header, 0, 0, (int)(_widthInches * 2540) - 1, (int)(_heightInches * 2540) - 1);
            header.Write(0x464D4520);
            header.Write(0x10000);
            header.Write((int)(headerSize + _records.Length));
            header.Write(_recordCount + 1);
            header.Write((short)3);
            header.Write((short)0);
            header.Write(0);
            header.Write(0);
            header.Write(0);
            header.Write(_width);
            header.Write(_height);
            header.Write((int)Math.Round(_widthInches * 25.4f));
            header.Write((int)Math.Round(_heightInches * 25.4f));
            header.Write(0);
            header.Write(0);
            header.Write(0);
            header.Write((int)(_widthInches * 25400));
            header.Write((int)(_heightInches * 25400));
            header.Write(_records.ToArray());
            return result.ToArray();
        }

        private void WriteFont(int fontHeight, bool bold)
        {
            _writer.Write(EmrExtCreateFontIndirectW);
            _writer.Write(104);
            _writer.Write(FontHandle);
            _writer.Write(-fontHeight);
            _writer.Write(0);
            _writer.Write(0);
            _writer.Write(0);
            _writer.Write(bold ? 700 : 400);
            _writer.Write(new byte[] { 0, 0, 0, 1, 0, 0, 0, 0 });
            var face = new byte[64];
            var name = Encoding.Unicode.GetBytes(FontFamily.GenericSansSerif.Name);
            Array.Copy(name, face, Math.Min(name.Length, 62));
            _writer.Write(face);
            _recordCount++;
        }

        private void Record(int type, params int[] values)
        {
            _writer.Write(type);
            _writer.Write(8 + 4 * values.Length);
            foreach (var value in values)
                _writer.Write(value);
            _recordCount++;
        }

        private void WriteRectangle(int left, int top, int right, int bottom)
        {
            WriteRectangle(_writer, left, top, right, bottom);
        }

        private static void WriteRectangle(BinaryWriter writer, int left, int top, int right, int bottom)
        {
            writer.Write(left);
            writer.Write(top);
            writer.Write(right);
            writer.Write(bottom);
        }

        private static int ToDevice(float inches)
        {
            return (int)Math.Round(inches * Dpi);
        }

        /// <summary>The advance of a character of the sans-serif font of that height (device units).</summary>
        private static int Advance(char character, int fontHeight, bool bold)
        {
            var key = Tuple.Create(character, fontHeight, bold);
            lock (CacheLock)
            {
                int advance;
                if (AdvanceCache.TryGetValue(key, out advance))
                    return advance;
                using (var bitmap = new Bitmap(1, 1))
                using (var graphics = Graphics.FromImage(bitmap))
                using (var font = new Font(FontFamily.GenericSansSerif, fontHeight, bold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel))
                {
                    advance = (int)Math.Round(graphics.MeasureString(character.ToString(), font, PointF.Empty, StringFormat.GenericTypographic).Width);
                    if (character == ' ' && advance == 0)
                        advance = fontHeight / 4;
                }
                AdvanceCache[key] = advance;
                return advance;
            }
        }
    }
}
