/*
 * Maps a MergeTarget to a nullable check state and back: CreateNewCase gives true,
 * ReplaceOriginalCases gives false, and any other value gives null (indeterminate).
 */
using System;
using System.Windows.Data;
using ObroRo.CodeStat.UI.CaseMerge.Model;

namespace ObroRo.CodeStat.UI.CaseMerge.Converters
{
    [ValueConversion(typeof(MergeTarget), typeof(Boolean))]
    public class MergeTargetCreateNewCaseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing throws if the bound value is null or not a MergeTarget.
            var sourceValue = (MergeTarget)value;

            bool? result = null;
            switch (sourceValue)
            {
                case MergeTarget.CreateNewCase:
                    result = true;
                    break;
                case MergeTarget.ReplaceOriginalCases:
                    result = false;
                    break;
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var sourceValue = (bool?)value;
            // A null check state maps back to Unspecified, so Unspecified survives a round trip as
            // null.
            if (!sourceValue.HasValue) return MergeTarget.Unspecified;

            return sourceValue.Value ? MergeTarget.CreateNewCase : MergeTarget.ReplaceOriginalCases;
        }
    }
}
