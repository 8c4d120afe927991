/*
 * Holds one field's two candidate values, each with its own setter, and writes the chosen one into
 * a target case. The comparison result becomes the initial Resolution. The reflection and label
 * overloads compute it with GenericFieldComparer.CompareFields. A Discrepant result leaves it
 * Unspecified, and Execute throws until a side is picked. Every overload funnels into the first
 * constructor. A single setter serves both sides, and display strings default to
 * ToLocalizedStringAuto of each value. Action<ICaseEntity> callbacks ignore the value, and the
 * PropertyInfo overload writes by reflection onto the entity that targetEntityGetter returns for
 * the target case.
 */
namespace ObroRo.CodeStat.CaseMerge.Actions
{
    using System;
    using System.Reflection;
    using CodeStat.CaseMerge.Resources;
    using CodeStatDataModel.Abstract;
    using CodeStatDataModel.Entities.Abstract;
    using CSS.ToolBox.Localization;

    internal sealed class FieldMergeAction : CaseField
    {
        // ReSharper disable once StyleCop.SA1650
        public FieldMergeAction(
            string fieldCategory,
            string fieldName,
            object firstValue,
            string firstValueString,
            object secondValue,
            string secondValueString,
            ComparisonResult comparisonResult,
            Action<ICaseEntity, object> firstValueSetter,
            Action<ICaseEntity, object> secondValueSetter)
            : base(fieldCategory, fieldName)
        {
            // Both setters are required because Execute invokes them without a null check; null
            // values themselves are accepted and passed to the setter unchanged.
            if (firstValueSetter == null)
            {
                throw new ArgumentNullException("firstValueSetter");
            }

            if (secondValueSetter == null)
            {
                throw new ArgumentNullException("secondValueSetter");
            }

            this._firstValue = firstValue;
            this._secondValue = secondValue;
            this._firstValueSetter = firstValueSetter;
            this._secondValueSetter = secondValueSetter;
            FirstValueString = firstValueString ?? String.Empty;
            SecondValueString = secondValueString ?? String.Empty;

            // Common needs no choice, the prioritized results preselect a side, and Discrepant
            // waits for a caller; any other enum value throws ArgumentOutOfRangeException.
            switch (comparisonResult)
            {
                case ComparisonResult.Common:
                    this.Resolution = Resolution.Indifferent;
                    break;
                case ComparisonResult.FirstCasePrioritized:
                    this.Resolution = Resolution.TakeFromFirstCase;
                    break;
                case ComparisonResult.SecondCasePrioritized:
                    this.Resolution = Resolution.TakeFromSecondCase;
                    break;
                case ComparisonResult.Discrepant:
                    this.Resolution = Resolution.Unspecified;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        // ReSharper disable once StyleCop.SA1650
        public FieldMergeAction(string fieldCategory, string fieldName, object firstValue, string firstValueString, object secondValue, string secondValueString, ComparisonResult comparisonResult, Action<ICaseEntity, object> valueSetter)
            : this(fieldCategory, fieldName, firstValue, firstValueString, secondValue, secondValueString, comparisonResult, valueSetter, valueSetter)
        {
        }

        // ReSharper disable once StyleCop.SA1650
        public FieldMergeAction(string fieldCategory, string fieldName, object firstValue, object secondValue, ComparisonResult comparisonResult, Action<ICaseEntity, object> firstValueSetter, Action<ICaseEntity, object> secondValueSetter)
            : this(fieldCategory, fieldName, firstValue, firstValue.ToLocalizedStringAuto(), secondValue, secondValue.ToLocalizedStringAuto(), comparisonResult, firstValueSetter, secondValueSetter)
        {
        }

        // ReSharper disable once StyleCop.SA1650
        public FieldMergeAction(string fieldCategory, string fieldName, object firstValue, object secondValue, ComparisonResult comparisonResult, Action<ICaseEntity, object> valueSetter)
            : this(fieldCategory, fieldName, firstValue, secondValue, comparisonResult, valueSetter, valueSetter)
        {
        }

        // ReSharper disable once StyleCop.SA1650
        public FieldMergeAction(string fieldCategory, string fieldName, object firstValue, object secondValue, ComparisonResult comparisonResult, Action<ICaseEntity> firstAction, Action<ICaseEntity> secondAction)
            : this(fieldCategory, fieldName, firstValue, secondValue, comparisonResult, (c, v) => firstAction(c), (c, v) => (secondAction ?? firstAction)(c))
        {
            // A missing second action means the first one serves both choices, as with a single setter.
        }

        // ReSharper disable once StyleCop.SA1650
        public FieldMergeAction(string fieldCategory, string fieldName, object firstValue, object secondValue, ComparisonResult comparisonResult, Action<ICaseEntity> action)
            : this(fieldCategory, fieldName, firstValue, secondValue, comparisonResult, action, action)
        {
        }

        // ReSharper disable once StyleCop.SA1650
        public FieldMergeAction(string fieldCategory, string fieldName, object firstValue, object secondValue, PropertyInfo property, Func<ICaseEntity, IWritableEntity> targetEntityGetter)
            : this(fieldCategory, fieldName, firstValue, secondValue, GenericFieldComparer.CompareFields(firstValue, secondValue), (c, v) => property.SetValue(targetEntityGetter(c), v, null))
        {
        }

        // ReSharper disable once StyleCop.SA1650
        public FieldMergeAction(string fieldCategory, string fieldName, string firstLabel, object firstValue, string secondLabel, object secondValue, string firstValueString, string secondValueString)
            : this(fieldCategory, fieldName, firstValue, firstValueString, secondValue, secondValueString, GenericFieldComparer.CompareFields(firstValue, secondValue), (c, v) => { })
        {
            // The values are compared and shown; the call hands over no setter, so nothing is written.
        }

        /// <summary>
        /// firstCase and secondCase are only compared by reference with targetCase, to decide
        /// whether a write is needed; their contents are never read here.
        /// </summary>
        public override void Execute(ICaseEntity firstCase, ICaseEntity secondCase, ICaseEntity targetCase)
        {
            switch (this.Resolution)
            {
                case Resolution.TakeFromSecondCase:
                {
                    // No write happens when the target is the very object passed as the second
                    // case.
                    if (!ReferenceEquals(secondCase, targetCase))
                    {
                        this._secondValueSetter(targetCase, this._secondValue);
                    }

                    break;
                }
                case Resolution.TakeFromFirstCase:
                {
                    // Likewise, choosing the first value writes nothing when the target is the
                    // first case object itself.
                    if (!ReferenceEquals(firstCase, targetCase))
                    {
                        this._firstValueSetter(targetCase, this._firstValue);
                    }

                    break;
                }

                case Resolution.Indifferent:
                {
                    // Example: merging into a fresh case object, distinct from both sources,
                    // writes the first value through the first setter; merging into either source
                    // writes nothing.
                    var ambivalentCase = !ReferenceEquals(firstCase, targetCase) && !ReferenceEquals(secondCase, targetCase);
                    if (ambivalentCase)
                    {
                        this._firstValueSetter(targetCase, this._firstValue);
                    }

                    break;
                }
                // Unspecified, Combine or any other resolution lands here, so a discrepancy must
                // be resolved before Execute is called.
                default:
                    throw new InvalidOperationException(NonLocalizableStrings.FieldDiscrepancyIsNotResolved);
            }
        }

        /// <summary>
        /// Captured at construction and handed to the matching setter in Execute.
        /// </summary>
        private readonly object _firstValue;

        private readonly object _secondValue;

        /// <summary>
        /// Each setter receives the target case and the value to write; the single-setter overloads
        /// store the same delegate in both fields.
        /// </summary>
        private readonly Action<ICaseEntity, object> _firstValueSetter;

        private readonly Action<ICaseEntity, object> _secondValueSetter;
    }
}
