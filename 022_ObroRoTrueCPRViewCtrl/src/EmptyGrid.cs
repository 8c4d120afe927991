using System.Drawing;

namespace ObroRo.TrueCPRViewCtrl
{
    /// <summary>
    /// A grid without data or labels. Grids lays it out last with no vertical boxes, so it only
    /// closes the layout.
    /// </summary>
    internal class EmptyGrid : GridBase
    {
        #region Protected and internal methods

        internal override void DrawData<T>(T data, double xFactor, double top, Pen pen)
        {
            // no data for this grid.
        }

        protected override void DrawLeftLabels(double top, double bottom, Pen gridPen, Font font, double leftLabelsWidthHm)
        {
            // no left labels for this grid.
        }

        #endregion
    }
}
