/*
 * Converts between control pixels and fractions of the control's actual size, e.g. x 50 on a
 * 200-wide control becomes 0.25 and back; a zero size yields infinity or NaN by double division.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using ObroRo.Common.Presentation.InputEvents.Abstract;

namespace ObroRo.Common.Presentation.InputEvents
{
    public sealed class StandardCoordinateTranslator : MarkupExtension, ICoordinateTranslator
    {
        /// <summary>
        /// Returns itself so XAML can use it as a markup extension.
        /// </summary>
        public override Object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public void ControlToRelative(
            FrameworkElement control,
            ref Double x,
            ref Double y)
        {
            x = (x / control.ActualWidth);
            y = (y / control.ActualHeight);
        }

        public void RelativeToControl(
            FrameworkElement control,
            ref Double x,
            ref Double y)
        {
            x = (x * control.ActualWidth);
            y = (y * control.ActualHeight);
        }
    }
}
