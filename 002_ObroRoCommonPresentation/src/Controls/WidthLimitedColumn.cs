using System.Windows;
using System.Windows.Controls;

namespace ObroRo.Common.Presentation.Controls
{
    /// <summary>
    /// <seealso cref="GridViewColumn" /> derived control that adds WidthLimitedColumn.MinWidthProperty and WidthLimitedColumn.MaxWidthProperty dependency properties.
    /// </summary>
    /// <remarks>
    /// This class is able to overcome the ListView's GridViewColumn limitation of lacking of a dependency property for its minimal width.
    /// For each GridViewColumn instance one can set up a minimal and maximal widths with WidthLimitedColumn.MinWidthProperty and WidthLimitedColumn.MaxWidthProperty attributes in XAML.
    /// </remarks>
    public class WidthLimitedColumn : GridViewColumn
    {
        public static readonly DependencyProperty MinWidthProperty;
        public static readonly DependencyProperty MaxWidthProperty;

        static WidthLimitedColumn()
        {
            // NaN defaults mean "no limit". Any comparison with NaN is false, so the coerce
            // callbacks leave Width alone while a bound is unset.
            MinWidthProperty = DependencyProperty.Register("MinWidth", typeof(double), typeof(WidthLimitedColumn),
                new FrameworkPropertyMetadata(double.NaN, OnMinMaxWidthChanged, OnCoerceMinWidth));

            MaxWidthProperty = DependencyProperty.Register("MaxWidth", typeof(double), typeof(WidthLimitedColumn),
                new FrameworkPropertyMetadata(double.NaN, OnMinMaxWidthChanged, OnCoerceMaxWidth));

            // Overrides only the coerce callback. A null default leaves the inherited Width
            // default in place.
            WidthProperty.OverrideMetadata(typeof(WidthLimitedColumn),
                new FrameworkPropertyMetadata(null, OnCoerceWidth));
        }

        public double MinWidth
        {
            get { return (double)GetValue(MinWidthProperty); }
            set { SetValue(MinWidthProperty, value); }
        }

        public double MaxWidth
        {
            get { return (double)GetValue(MaxWidthProperty); }
            set { SetValue(MaxWidthProperty, value); }
        }

        private static void OnMinMaxWidthChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var column = o as WidthLimitedColumn;
            if (column != null)
            {
                // Re-coerces Width against the new bound, because changing a limit does not by
                // itself re-run the Width coercion.
                column.CoerceValue(WidthProperty);
            }
        }

        private static object OnCoerceMinWidth(DependencyObject o, object baseValue)
        {
            var column = (WidthLimitedColumn)o;

            // min should not exceed max
            double max = column.MaxWidth;
            var value = (double)baseValue;
            // For example, min 300 with max 200 is coerced to 200.
            if (value > max)
            {
                return max;
            }

            return baseValue;
        }

        private static object OnCoerceMaxWidth(DependencyObject o, object baseValue)
        {
            var column = (WidthLimitedColumn)o;

            // max should't be lower than min
            double min = column.MinWidth;
            var value = (double)baseValue;
            if (value < min)
            {
                return min;
            }

            return baseValue;
        }

        /// <summary>
        /// Clamps Width into [MinWidth, MaxWidth]. With min 50 and max 200, a width of 30 becomes
        /// 50 and 300 becomes 200. Min is checked first, so it wins if the bounds ever cross.
        /// </summary>
        private static object OnCoerceWidth(DependencyObject o, object baseValue)
        {
            var column = (WidthLimitedColumn)o;
            var target = (double)baseValue;

            double min = column.MinWidth;
            if (target < min)
            {
                return min;
            }

            double max = column.MaxWidth;
            if (target > max)
            {
                return max;
            }

            return baseValue;
        }
    }
}
