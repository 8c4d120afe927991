/*
 * GridView column whose Width is pinned to FixedWidth. A coerce callback replaces any width set by
 * the user or by layout with FixedWidth. Changing FixedWidth re-coerces Width, so the new value
 * takes effect at once.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ObroRo.Common.Presentation.Controls
{
    public class FixedWidthColumn : GridViewColumn
    {
        /// <summary>
        /// The default is NaN, which a GridViewColumn width treats as auto-size.
        /// </summary>
        public static readonly DependencyProperty FixedWidthProperty = DependencyProperty.Register(nameof(FixedWidth),
            typeof(double), typeof(FixedWidthColumn),
            new FrameworkPropertyMetadata(Double.NaN, FixedWidthColumn.OnFixedWidthChanged));

        public double FixedWidth
        {
            get { return (double)GetValue(FixedWidthProperty); }
            set { SetValue(FixedWidthProperty, value); }
        }

        /// <summary>
        /// The metadata override applies only to this type, so other GridViewColumns keep their
        /// normal width handling.
        /// </summary>
        static FixedWidthColumn()
        {
            // Override WidthProperty callback
            WidthProperty.OverrideMetadata(typeof(FixedWidthColumn), new FrameworkPropertyMetadata(null,
                new CoerceValueCallback(FixedWidthColumn.OnCoerceWidth)));
        }

        private static void OnFixedWidthChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            if (o is FixedWidthColumn column)
                column.CoerceValue(WidthProperty);
        }

        /// <summary>
        /// For this type the base value is discarded entirely.
        /// </summary>
        private static object OnCoerceWidth(DependencyObject o, object baseValue)
        {
            if (o is FixedWidthColumn column)
            {
                return column.FixedWidth;
            }

            return baseValue;
        }
    }
}
