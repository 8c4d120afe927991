/*
 * Maps a MergeTarget to a nullable check state and back, inverted from the create-new converter:
 * ReplaceOriginalCases gives true, CreateNewCase gives false, and anything else gives null.
 */
using System;
using System.Windows.Data;
using ObroRo.CodeStat.UI.CaseMerge.Model;

namespace ObroRo.CodeStat.UI.CaseMerge.Converters
{
    #region MergeTargetReplaceOriginalCasesConverter

    [ValueConversion(typeof(MergeTarget), typeof(Boolean))]
    public class MergeTargetReplaceOriginalCasesConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var sourceValue = (MergeTarget)value;

            // Starting from null means Unspecified, or any value not handled below, yields an
            // indeterminate state.
            bool? result = null;
            switch (sourceValue)
            {
                case MergeTarget.ReplaceOriginalCases:
                    result = true;
                    break;
                case MergeTarget.CreateNewCase:
                    result = false;
                    break;
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var sourceValue = (bool?)value;
            // A null check state maps back to Unspecified rather than to either target.
            if (!sourceValue.HasValue) return MergeTarget.Unspecified;

            // True maps to ReplaceOriginalCases and false to CreateNewCase.
            return sourceValue.Value ? MergeTarget.ReplaceOriginalCases : MergeTarget.CreateNewCase;
        }
    }

    #endregion
}
