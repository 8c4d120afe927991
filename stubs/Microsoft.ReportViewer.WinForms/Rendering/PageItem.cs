// Part of the Microsoft ReportViewer stand-in: what is drawn on a page (text, line, rectangle), in inches, and a
// band of such items that pagination keeps on one page.
using System.Collections.Generic;

namespace Microsoft.Reporting.WinForms.Rendering
{
    internal enum PageItemKind
    {
        Text,
        Line,
        Rectangle
    }

    internal sealed class PageItem
    {
        public PageItemKind Kind;
        public float X;
        public float Y;
        public float Width;
        public float Height;
        public string Text;
        public float FontSize;
        public bool Bold;
        /// <summary>Left, Center or Right.</summary>
        public string TextAlign;
    }

    internal sealed class Band
    {
        public float Top;
        public float Height;
        public readonly List<PageItem> Items = new List<PageItem>();
    }
}
