using System.Drawing;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.TrueCPRStatistics;

namespace ObroRo.TrueCPRViewCtrl
{
    /// <summary>
    /// The grid that displays depth and bar entires getting from <see cref="Compression"/> items.
    /// </summary>
    internal class ChestHeightPeaksGrid : CompressionGrid 
    {
        #region Nested types

        /// <summary>
        /// The kind of the grid.
        /// </summary>
        internal enum GridKind 
        {
            /// <summary>
            /// The grid that represent chest heigh by H-method.
            /// </summary>
            HMethod, 

            /// <summary>
            /// The grid that represents chest height by X-dimension method.
            /// </summary>
            XDimension, 

            /// <summary>
            /// The grid that displays ration between depth and chest height by H-method (100% = perfect).
            /// </summary>
            HMethodRatio, 

            /// <summary>
            /// The grid that displays ration between depth and chest height by X-dimension method  (100% = perfect).
            /// </summary>
            XDimensionRatio
        };

        #endregion

        #region Fields

        private readonly GridKind _kind;

        #endregion

        #region Public and internal fields

        /// <summary>
        /// Scales only the HMethod and XDimension kinds; the ratio kinds ignore it. It is 0 until
        /// set, which flattens those two kinds to zero.
        /// </summary>
        internal double DepthFactor { get; set; }

        #endregion

        #region Protected and internal methods

        /// <summary>
        /// The kind is fixed for the life of the grid and selects the value returned per
        /// compression.
        /// </summary>
        internal ChestHeightPeaksGrid(GridKind kind)
        {
            _kind = kind;
        }

        /// <summary>
        /// When overridden in a derived class, gets a value of the <paramref name="compression"/> (y-position 
        /// on the grid).
        /// </summary>
        /// <param name="compression"><see cref="Compression"/> item. Valid after <see cref="DrawData"/> method has been called.</param>
        /// <returns>The calculated value.</returns>
        protected override double GetCompressionValue(Compression compression) 
        {
            // Ratio kinds give depth as a percentage of chest height. Example: depth 5 over chest
            // height 20 gives 25.
            switch (_kind)
            {
                case GridKind.HMethod:
                    return compression.ChestHeightHMethod * DepthFactor;
                    
                case GridKind.XDimension:
                    return compression.ChestHeightXDimension * DepthFactor;
                    
                case GridKind.HMethodRatio:
                    // A zero chest height plots 0 instead of dividing by zero.
                    if (0 != compression.ChestHeightHMethod)
                    {
                        return 100.0 * compression.Depth / compression.ChestHeightHMethod;
                    }
                    return 0;
                    
                case GridKind.XDimensionRatio:
                    if (0 != compression.ChestHeightXDimension)
                    {
                        return 100.0 * compression.Depth / compression.ChestHeightXDimension;
                    }
                    return 0;
            }
            // Any kind not listed plots 0.
            return 0;
        }

        /// <summary>
        /// Corrects the point before processing.
        /// </summary>
        /// <param name="point">The point.</param>
        protected override void ProcessPoint(ref PointF point)
        {
            // Just do nothing
        }

        #endregion
    }
}
