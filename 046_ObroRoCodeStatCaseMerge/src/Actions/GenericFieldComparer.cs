/*
 * Decides how two field values relate when cases are merged: equal, one side preferred, or in
 * conflict. CompareFields tries date-time comparison and then floating-point comparison; each
 * returns Unspecified unless both values convert. Otherwise it falls back to comparing trimmed
 * localized strings. The string path treats an empty string or an enum's zero member as holding no
 * value, so a value paired with such an empty one wins for its side instead of producing a
 * conflict.
 */
using System;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStat.CaseMerge.Actions
{
    internal static class GenericFieldComparer
    {
        public static ComparisonResult CompareFields(object first, object second)
        {
            // A pair where either side is null, or where a value converts to neither a date-time
            // nor a floating-point number, goes on to the string comparison below.
            var dateTimeComparison = TryCompareAsDateTime(first, second);
            if (dateTimeComparison != ComparisonResult.Unspecified)
                return dateTimeComparison;

            var floatingPointComparison = TryCompareAsFloatingPoint(first, second);
            if (floatingPointComparison != ComparisonResult.Unspecified)
                return floatingPointComparison;

            // This is for other types
            var firstString = (first.ToLocalizedStringAuto() ?? string.Empty).Trim();
            var secondString = (second.ToLocalizedStringAuto() ?? string.Empty).Trim();

            // A null value has no runtime type, so object is used instead; object is not an enum,
            // so a null side counts as zero only through an empty string.
            var firstType = (first != null) ? first.GetType() : typeof (object);
            var secondType = (second != null) ? second.GetType() : typeof (object);

            // Fields can be of some enum type with 0-definition like Unknown. 
            // Values are equal by string representation, but strings for 0-definition enum value are empty, so
            // initial conversion result is non-empty strings, but string content considered equal.
            // This is useful for outcome SurvivedToDischarge (e.g. OutcomeSurvivedToDischarge)
            var firstIsZeroDefinition = string.IsNullOrEmpty(firstString) ||
                                        firstType.IsEnum && first != null && first.Equals(Enum.ToObject(firstType, 0));

            var secondIsZeroDefinition = string.IsNullOrEmpty(secondString) ||
                                         secondType.IsEnum && second != null && second.Equals(Enum.ToObject(secondType, 0));

            // Equal strings win even when one side is a zero enum member, and two empty or zero
            // sides count as equal.
            if (firstString == secondString || (firstIsZeroDefinition && secondIsZeroDefinition))
                return ComparisonResult.Common;

            // Example: first is an enum's 0 member and second a nonzero member; the strings differ
            // and only the first is zero, so the second case is preferred.
            if (firstIsZeroDefinition)
                return ComparisonResult.SecondCasePrioritized;

            if (secondIsZeroDefinition)
                return ComparisonResult.FirstCasePrioritized;

            return ComparisonResult.Discrepant;
        }

        #region DateTime fields

        /// <summary>
        /// Two date-times at most 10 ms apart count as the same moment: 5 ms apart gives Common, 20
        /// ms gives Discrepant.
        /// </summary>
        private static readonly TimeSpan TimeEpsilon = TimeSpan.FromMilliseconds(10);

        private static DateTime? AsDateTime(object value)
        {
            // ComNullableDateTime is turned into DateTime? through its own conversion; any other
            // type, or a missing date, gives null.
            if (value is DateTime)
                return (DateTime)value;
            if (value is DateTime?)
                return (DateTime?)value;
            if (value is ComNullableDateTime)
                return (DateTime?)(ComNullableDateTime)value;
            return null;
        }

        private static ComparisonResult TryCompareAsDateTime(object first, object second)
        {
            var firstValue = AsDateTime(first);
            if (firstValue == null)
                return ComparisonResult.Unspecified;

            var secondValue = AsDateTime(second);
            if (secondValue == null)
                return ComparisonResult.Unspecified;

            // Duration makes the difference absolute, so argument order does not matter.
            var timeDiff = (firstValue.Value - secondValue.Value).Duration();

            return timeDiff <= TimeEpsilon ? ComparisonResult.Common : ComparisonResult.Discrepant;
        }

        #endregion

        #region Floating point fields

        private static double? AsFloatingPoint(object value)
        {
            if (value is double)
                return (double)value;
            if (value is double?)
                return (double?)value;
            if (value is float)
                return (float)value;
            if (value is float?)
            {
                var floatValue = (float?)value;
                return floatValue.HasValue ? floatValue.Value : (double?)null;
            }

            return null;
        }

        private static ComparisonResult TryCompareAsFloatingPoint(object first, object second)
        {
            var firstValue = AsFloatingPoint(first);
            if (firstValue == null)
                return ComparisonResult.Unspecified;
            
            var secondValue = AsFloatingPoint(second);
            if (secondValue == null)
                return ComparisonResult.Unspecified;

            // For floating point like double type any 1E-5 relative error is enough.
            // Because error for single precision float is x10E-7, while double precision type errors start x10E-17
            const double relativeErrorEpsilon = 0.00001; // 1E-5

            // The tolerance scales with the smaller magnitude. For 100 and 100.0005, the epsilon
            // is about 1E-5 × 100 = 0.001, and the difference 0.0005 passes. The 10 ×
            // float.Epsilon term only keeps the bound above zero when one value is 0, so 0 and 0
            // compare as Common.
            var valueEpsilon = relativeErrorEpsilon * Math.Min(Math.Abs(firstValue.Value), Math.Abs(secondValue.Value)) + 10 * float.Epsilon;

            // Now check that they are not to distant
            var valueDiff = Math.Abs(firstValue.Value - secondValue.Value);

            return valueDiff <= valueEpsilon ? ComparisonResult.Common : ComparisonResult.Discrepant;
        }

        #endregion
    }
}
