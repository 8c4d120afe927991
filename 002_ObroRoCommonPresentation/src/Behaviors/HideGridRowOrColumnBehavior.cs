/*
 * Hides a grid row or column by zeroing its size when the attached IsHidden flag turns true, and
 * brings it back when the flag turns false. Hiding stores the row's height or the column's width,
 * with its minimum, in the LastSavedSize attached property on the same definition. Unhiding reads
 * that pair back, so each unhide relies on an earlier hide of that definition. Targets other than
 * RowDefinition and ColumnDefinition are ignored.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObroRo.Common.Presentation.Behaviors
{
    public static class HideGridRowOrColumnBehavior
    {
        /// <summary>
        /// Defaults to false; every change goes through IsHiddenChanged.
        /// </summary>
        public static readonly DependencyProperty IsHiddenProperty =
            DependencyProperty.RegisterAttached(
                "IsHidden",
                typeof(bool),
                typeof(HideGridRowOrColumnBehavior),
                new UIPropertyMetadata(false, IsHiddenChanged));

        /// <summary>
        /// Per-definition store of the size and minimum taken at hide time; the default carries a
        /// NaN minimum and a default GridLength until a hide writes a real pair.
        /// </summary>
        public static readonly DependencyProperty LastSavedSizeProperty =
            DependencyProperty.RegisterAttached(
                "LastSavedSize",
                typeof(SavedSize),
                typeof(HideGridRowOrColumnBehavior),
                new UIPropertyMetadata(new SavedSize { MinSize = double.NaN }));

        public static bool GetIsHidden(DependencyObject target)
        {
            return (bool) target.GetValue(IsHiddenProperty);
        }

        public static void SetIsHidden(DependencyObject target, bool value)
        {
            target.SetValue(IsHiddenProperty, value);
        }

        public static SavedSize GetLastSavedSize(DependencyObject target)
        {
            return (SavedSize) target.GetValue(LastSavedSizeProperty);
        }

        public static void SetLastSavedSize(DependencyObject target, SavedSize value)
        {
            target.SetValue(LastSavedSizeProperty, value);
        }

        private static void IsHiddenChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            var row = target as RowDefinition;
            var column = target as ColumnDefinition;
            // A non-bool old value counts as not hidden and a non-bool new value counts as hidden.
            var oldValue = args.OldValue is bool && (bool)args.OldValue;
            var newValue = !(args.NewValue is bool) || (bool)args.NewValue;

            // Skipping equal values means a repeated hide cannot replace the saved size with the
            // already zeroed one.
            if (oldValue == newValue)
            {
                return;
            }

            if (row != null)
            {
                RowIsHiddenChanged(row, newValue);
            }
            else if (column != null)
            {
                ColumnIsHiddenChanged(column, newValue);
            }
        }

        private static void RowIsHiddenChanged(RowDefinition row, bool hide)
        {
            if (hide)
            {
                // Remember the SavedSizeProperty and set them to 0
                var oldHeight = row.Height;
                SetLastSavedSize(row, new SavedSize { MinSize = row.MinHeight, Size = oldHeight });
                // The minimum is cleared as well, since a nonzero MinHeight would keep the row
                // from shrinking to 0.
                row.MinHeight = 0d;
                // Keeps the unit type, so a star row becomes 0* and a pixel row becomes 0 pixels.
                // An Auto row becomes 0 pixels.
                row.Height = new GridLength(0d, oldHeight.IsAuto ? GridUnitType.Pixel : oldHeight.GridUnitType);
            }
            else
            {
                // Unhiding.  Restore from whatever the saved state was
                var savedSize = GetLastSavedSize(row);
                // Restores both values saved at hide time, e.g. MinHeight 20 and Height 2* come
                // back after hiding had set 0 and 0*.
                row.MinHeight = savedSize.MinSize;
                row.Height = savedSize.Size;
            }
        }

        private static void ColumnIsHiddenChanged(ColumnDefinition column, bool hide)
        {
            if (hide)
            {
                // Remember the SavedSizeProperty and set them to 0
                var oldWidth = column.Width;
                SetLastSavedSize(column, new SavedSize { MinSize = column.MinWidth, Size = oldWidth });
                // As for rows, MinWidth must drop to 0 or the column keeps its minimum width while
                // hidden.
                column.MinWidth = 0d;
                // Keeps the unit type, so a star column becomes 0* and an Auto column becomes 0 pixels.
                column.Width = new GridLength(0d, oldWidth.IsAuto ? GridUnitType.Pixel : oldWidth.GridUnitType);
            }
            else
            {
                // Unhiding.  Restore from whatever the saved state was
                var savedSize = GetLastSavedSize(column);
                column.MinWidth = savedSize.MinSize;
                column.Width = savedSize.Size;
            }
        }

        /// <summary>
        /// Value pair of the minimum and the GridLength captured when a definition is hidden.
        /// </summary>
        public struct SavedSize
        {
            public double MinSize;
            public GridLength Size;
        }
    }
}
