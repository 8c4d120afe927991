/*
 * A freezable that forwards any value arriving on SourceProperty into DestinationProperty, so
 * binding each property to a different source copies one binding's value into the other. The copy
 * happens in the SourceProperty change callback. DestinationProperty has no callback, so values
 * only flow from source to destination.
 */
using System.ComponentModel;
using System.Windows;
using ObroRo.Common.Presentation.DataCommand;

namespace ObroRo.Common.Presentation.Behaviors
{
    /// <summary>
    /// Allows to set the same value into multiple bindings. Use this class with BindingHelperCollection:
    /// <code>
    /// <Behaviors:BindingHelperCollection x:Key="BindingHelpers">
    ///     <Behaviors:BindingHelper SourceProperty="{Binding Property1}" DestinationProperty="{Binding Property2}"/>
    /// </Behaviors:BindingHelperCollection>
    /// </code>    
    /// </summary>
    public class BindingHelper : Freezable
    {
        /// <summary>
        /// The change callback on this property is the only place where DestinationProperty gets
        /// written.
        /// </summary>
        public static readonly DependencyProperty SourcePropertyProperty =
            DependencyProperty.Register("SourceProperty", typeof(object), typeof(BindingHelper),
            new FrameworkPropertyMetadata(null, OnSourcePropertyChanged));

        public object SourceProperty
        {
            get => GetValue(SourcePropertyProperty);
            set => SetValue(SourcePropertyProperty, value);
        }

        private static void OnSourcePropertyChanged(DependencyObject d,
          DependencyPropertyChangedEventArgs e)
        {
            // Reads the default value registered for the design-mode property, not the value on
            // this instance; when that default is true, no value is forwarded.
            bool designModeValue = (bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue;

            if (!designModeValue)
            {
                ((BindingHelper)d).DestinationProperty = e.NewValue;
            }
        }

        /// <summary>
        /// Registered without metadata, so it defaults to null until a source value is forwarded.
        /// </summary>
        public static readonly DependencyProperty DestinationPropertyProperty =
            DependencyProperty.Register("DestinationProperty", typeof(object), typeof(BindingHelper));

        public object DestinationProperty
        {
            get => GetValue(DestinationPropertyProperty);
            set => SetValue(DestinationPropertyProperty, value);
        }

        #region implementation details

        /// <summary>
        /// Freezable requires this override; cloning and freezing use it to create a blank
        /// BindingHelper before copying property values into it.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingHelper();
        }

        #endregion implementation details
    }
}
