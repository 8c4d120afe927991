/*
 * Builds a grid of empty, left-aligned text cells inside a document section and exposes them by
 * column and row. The constructor fills the grid through CreateContentTable, which puts each row's
 * cells on the section's current line and then starts a new line, so each row becomes one line.
 */
using System.Drawing;

namespace ObroRo.CodeStat.Reports.Reports.Abstract
{
    internal class RenderTable : DocumentSection
    {
        private readonly RenderText[,] _tableContent;

        public RenderTable(int rowCount, int colCount, PointF location, float width)
            : this(rowCount, colCount, location, new SizeF(width, 0))
        {
        }

        public RenderTable(int rowCount, int colCount, PointF location, SizeF size)
            : base(location, size)
        {
            _tableContent = CreateContentTable(rowCount, colCount);
        }

        private RenderText[,] CreateContentTable(int rowCount, int colCount)
        {
            var tableContent = new RenderText[rowCount, colCount];

            // Cells divide the section evenly: a width of 6 with 3 columns gives cells 2 wide.
            // With the width-only constructor the height is 0, so every cell is 0 high.
            float cellHeight = Size.Height/rowCount;
            float cellWidth = Size.Width/colCount;
            float currentHeightPosition = Location.Y;

            for (int i = 0; i < rowCount; i++)
            {
                float currentWidthPosition = 0;

                for (int j = 0; j < colCount; j++)
                {
                    var currentPoint = new PointF(currentWidthPosition, currentHeightPosition);
                    var cutSize = new SizeF(cellWidth, cellHeight);
                    tableContent[i, j] = new RenderText(currentPoint, cutSize) {HorizontalAlignment = RenderHorizontalTextAlignment.Left, Content = string.Empty};

                    Add(tableContent[i, j]);
                        
                    currentWidthPosition += cellWidth;
                }

                currentHeightPosition += cellHeight;

                // The base constructor already added the first line, so the last row leaves one
                // trailing empty line.
                AddLine();
            }

            return tableContent;
        }

        /// <summary>
        /// Takes the column first and then the row, and swaps them to index the row-major array.
        /// Out-of-range values throw IndexOutOfRangeException.
        /// </summary>
        public RenderText this[int col, int row]
        {
            get { return _tableContent[row, col]; }
        }
    }
}
