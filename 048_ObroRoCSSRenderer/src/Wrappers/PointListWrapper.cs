namespace ObroRo.CSS.Renderer.Wrappers
{
    using System.Collections.Generic;
    using System.Drawing;

    /// <summary>
    /// Class that wraps the .NET Point.
    /// </summary>
    public class PointListWrapper : IPointList
    {
        /// <summary>
        /// The list of Point.
        /// </summary>
        private readonly List<Point> _pointList;

        /// <summary>
        /// Initializes a new instance of the <see cref="PointListWrapper"/> class.
        /// </summary>
        public PointListWrapper()
        {
            _pointList = new List<Point>();
        }

        /// <summary>
        /// Adds the point.
        /// </summary>
        /// <param name="point">The point.</param>
        public void AddPoint(Point point)
        {
            // Points are kept in insertion order, duplicates included, with no limit on count.
            _pointList.Add(point);
        }

        /// <summary>
        /// To the array.
        /// </summary>
        /// <returns>The array.</returns>
        public Point[] ToArray()
        {
            // Returns a new array on each call, so changing it does not change the stored list.
            return _pointList.ToArray();
        }
    }
}
