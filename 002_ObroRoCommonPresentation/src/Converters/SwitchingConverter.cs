using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace ObroRo.Common.Presentation.Converters
{
    /// <summary>
    ///   This converter converts the incoming value to a fixed value 
    ///   based on the value of a set of conditions, which can be matched
    ///   against the supplied conditions.
    /// </summary>
    [ContentProperty("Labels")]
    public class SwitchingConverter : DependencyObject, IValueConverter, IMultiValueConverter
    {
        #region Public Properties
        /// <summary>
        ///   Gets the Labels collection.
        /// </summary>
        public CaseLabelCollection Labels
        {
            // The collection is created once with the converter and cannot be replaced.
            // ContentProperty lets child elements in XAML be added to it directly.
            get { return _caseLabels; }
        }

        /// <summary>
        ///   Gets the default property.
        /// </summary>
        public object Default
        {
            // Default is a dependency property, which is why the converter derives from
            // DependencyObject; it can therefore be the target of a binding.
            get { return GetValue(DefaultProperty); }
            set { SetValue(DefaultProperty, value); }
        }
        #endregion

        #region Public Methods
        #region Public Methods for Multi-value bindings
        /// <summary>
        /// Converts multi-value bindings.
        /// </summary>
        /// <param name="values">
        ///   Use the values given in this array of objects to convert to a single value.
        /// </param>
        /// <param name="targetType">
        ///   The type of binding array target property.
        /// </param>
        /// <param name="parameter">
        ///   The converter parameter to use.
        /// </param>
        /// <param name="culture">
        ///   The culture to use in the converter.
        /// </param>
        /// <returns>
        ///   A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Labels are tried in collection order and the first match wins, so more specific
            // labels must come before broader ones. The culture is passed on to each label.
            var foundLabel = Labels.FirstOrDefault(label => label.IsMatch(culture, values));
            if (foundLabel == null)
            {
                // With no match, Default is returned, which is null unless it was set.
                return Default;
            }
            return foundLabel.Output;
        }

        /// <summary>
        /// Converts a binding target value to the source binding values.
        /// </summary>
        /// <param name="value">
        ///   The value that the binding target produces.
        /// </param>
        /// <param name="targetTypes">
        ///   The array of types to convert to. The array length indicates the number and types
        ///   of values that are suggested for the method to return.
        /// </param>
        /// <param name="parameter">
        ///   The converter parameter to use.
        /// </param>
        /// <param name="culture">
        ///   The culture to use in the converter.
        /// </param>
        /// <exception cref="System.NotSupportedException">
        ///   Always.
        /// </exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region Public Methods for Single value bindings
        /// <summary>
        ///   Converts a value.
        /// </summary>
        /// <param name="value">
        ///   The value produced by the binding source.
        /// </param>
        /// <param name="targetType">
        ///   The type of the binding target property.
        /// </param>
        /// <param name="parameter">
        ///   The converter parameter to use.
        /// </param>
        /// <param name="culture">
        ///   The culture to use in the converter.
        /// </param>
        /// <returns>
        ///   A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A single value is wrapped in a one-element array, so single and multi-value bindings
            // share the same matching.
            return Convert(new[] { value }, targetType, parameter, culture);
        }

        /// <summary>
        ///   Converts a binding target value to the source binding values.
        /// </summary>
        /// <param name="value">
        ///   The value that the binding target produces.
        /// </param>
        /// <param name="targetType">
        ///   The type to convert to.
        /// </param>
        /// <param name="parameter">
        ///   The converter parameter to use.
        /// </param>
        /// <param name="culture">
        ///   The culture to use in the converter.
        /// </param>
        /// <exception cref="System.NotSupportedException">
        ///   Always.
        /// </exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Delegates to the multi-value overload, which always throws NotSupportedException.
            return ConvertBack(value, new[] { targetType }, parameter, culture);
        }
        #endregion
        #endregion

        #region Private data members
        /// <summary>
        ///   Backing store for the CaseLabels collection.
        /// </summary>
        private readonly CaseLabelCollection _caseLabels = new CaseLabelCollection();
        #endregion

        #region Dependency Properties
        /// <summary>
        ///   Default dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultProperty = DependencyProperty.Register("Default", typeof(object), typeof(SwitchingConverter), new PropertyMetadata(null));
        #endregion
    }

    /// <summary>
    ///   Collection of ICaseLabel, is used as a backing store for the SwitchingConverter to hold value set and their 
    ///   corresponding outputs.
    /// </summary>
    public sealed class CaseLabelCollection : Collection<ICaseLabel>
    {
        /// <summary>
        ///   This function create a CaseLabel to match with all.
        /// </summary>
        /// <param name="output">Specifies the output to use.</param>
        public void Add(object output)
        {
            // Such a label sets only Output. Its position in the collection matters, because
            // Convert stops at the first match.
            var label = output as ICaseLabel;
            base.Add(label ?? new CaseLabel { Output = output });
        }
    }
}
