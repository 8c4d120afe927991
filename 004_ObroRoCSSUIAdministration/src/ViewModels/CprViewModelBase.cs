/*
 * Base for CPR page view models that sets MaxGoalLength to 3 by default and adds range checks for
 * nullable doubles. The checks return the inherited ValidationSucceeded or ValidationFailed result
 * for the given property.
 */
using Common.FeatureKey;

namespace ObroRo.CSS.UI.Administration.ViewModels
{
    public abstract class CprViewModelBase : PageViewModel
    {
        protected CprViewModelBase() : this(string.Empty, true) { }

        protected CprViewModelBase(string caption, bool allowChanges)
            : base(caption, allowChanges)
        {
            MaxGoalLength = 3;
        }

        public int MaxGoalLength { get; protected set; }

        protected string ValidationOfCprValue(string propertyName, double? cprValue, double cprLowerValue, double cprUpperValue)
        {
            // Null fails, and both bounds are inclusive: with range 0–10, the values 0 and 10
            // pass, while 10.5 fails.
            if (cprValue.HasValue && !(cprValue < cprLowerValue) && !(cprValue > cprUpperValue))
            {
                return ValidationSucceeded(propertyName);
            }

            return
                ValidationFailed(propertyName,
                                 string.Format(Resources.LocalizableStrings.ValueMustBeInTheRange, cprLowerValue,
                                               cprUpperValue));
        }

        protected string ValidationOfCprMinValue(string propertyName, double? cprMinValue, double cprLowerValue, double cprUpperValue)
        {
            return ValidationOfCprValue(propertyName, cprMinValue, cprLowerValue, cprUpperValue);
        }

        protected string ValidationOfCprMaxValue(string propertyName, double? cprMaxValue, double? cprMinValue, double cprLowerValue, double cprUpperValue)
        {
            // A set minimum no greater than the upper bound replaces the lower bound, so the
            // maximum cannot be below the minimum. For example, with range 0–10 and minimum 4, a
            // maximum of 3 fails.
            cprLowerValue = cprMinValue != null && cprMinValue <= cprUpperValue ? cprMinValue.Value : cprLowerValue;
            return ValidationOfCprValue(propertyName, cprMaxValue, cprLowerValue, cprUpperValue);
        }
    }
}
