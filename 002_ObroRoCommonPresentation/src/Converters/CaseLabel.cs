/*
 * One labelled case: Output is the value this case supplies, set from XAML element content, and
 * the case matches an array of values when every condition in Conditions matches.
 */
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Markup;

namespace ObroRo.Common.Presentation.Converters
{
    [ContentProperty("Output")]
    public sealed class CaseLabel : DependencyObject, ICaseLabel
    {
        // Using a DependencyProperty as the backing store for Output. This enables animation, styling, binding, etc...
        public static readonly DependencyProperty OutputProperty =
            DependencyProperty.Register(
                "Output", typeof (object), typeof (CaseLabel), new PropertyMetadata(null));

        private readonly ConditionCollection _conditions = new ConditionCollection();

        public ConditionCollection Conditions
        {
            get { return _conditions; }
        }

        public object Output
        {
            get { return GetValue(OutputProperty); }
            set { SetValue(OutputProperty, value); }
        }

        /// <summary>
        /// Each condition checks one entry of values; with no conditions All returns true, so the
        /// case matches any input.
        /// </summary>
        public bool IsMatch(CultureInfo culture, object[] values)
        {
            return _conditions.All(condition => condition.IsMatch(culture, values));
        }
    }
}
