using System.Collections.Generic;
using System.Drawing;

namespace ObroRo.CSS.Renderer.Wrappers
{
    /// <summary>
    /// Wrapper class to IPointFList which is a wrapper to List<PointF>
    /// </summary>
    public class PointFListWrapper : IPointFList
    {
        /// <summary>
        /// Points are kept in insertion order, duplicates included.
        /// </summary>
        private readonly List<PointF> _pointFList;

        /// <summary>
        /// Creates a wrapper object for IPointFList 
        /// </summary>
        public PointFListWrapper()
        {
            _pointFList = new List<PointF>();
        }

        /// <summary>
        /// Add a point in the List<PointF>
        /// </summary>
        /// <param name="point">
        /// Specifies the points to be added in the 
        /// </param>
        public void AddPoint(PointF point)
        {
            _pointFList.Add(point);
        }

        /// <summary>
        /// convert List<PointF> to PointF[].
        /// </summary>
        /// <returns>
        /// A PointF[] containing the elements of the List<PointF>.
        /// </returns>
        public PointF[] ToArray()
        {
            // List.ToArray returns a new array on every call, so changes made to it do not reach
            // the list.
            return _pointFList.ToArray();
        }
    }
}
