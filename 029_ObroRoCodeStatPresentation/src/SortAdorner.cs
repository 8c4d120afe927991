/*
 * Draws a small triangle at the right edge of an adorned element to show a sort direction,
 * pointing up for ascending and down for descending.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace ObroRo.CodeStat.Presentation
{
    public class SortAdorner : Adorner
    {
        /// <summary>
        /// Both shapes are parsed once and frozen, which makes them read-only and shareable across
        /// all adorner instances.
        /// </summary>
        static SortAdorner()
        {
            AscGeometry = Geometry.Parse("M 0,5 L 8,5 L 4,0 Z");
            DescGeometry = Geometry.Parse("M 0,0 L 8,0 L 4,5 Z");

            if (AscGeometry.CanFreeze)
            {
                AscGeometry.Freeze();
            }

            if (DescGeometry.CanFreeze)
            {
                DescGeometry.Freeze();
            }
        }

        public ListSortDirection Direction { get; private set; }

        public SortAdorner(UIElement element, ListSortDirection dir)
            : base(element)
        {
            Direction = dir;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            var adornedElementSize = AdornedElement.RenderSize;

            // Elements narrower than 20 units get no arrow.
            if (adornedElementSize.Width < 20)
                return;

            // The 8-by-5 triangle starts 15 units from the right edge and is centred vertically.
            // For a 100-by-25 element the offset is (85, 10), so the triangle spans x 85 to 93.
            drawingContext.PushTransform(
                new TranslateTransform(
                    AdornedElement.RenderSize.Width - 15,
                    (AdornedElement.RenderSize.Height - 5)/2));

            drawingContext.DrawGeometry(
                Brushes.WhiteSmoke,     
                new Pen(Brushes.Gray, 1.0),
                Direction == ListSortDirection.Ascending ? AscGeometry : DescGeometry);

            drawingContext.Pop();
        }

        #region constants

        private static readonly Geometry AscGeometry;
        private static readonly Geometry DescGeometry;

        #endregion
    }
}
