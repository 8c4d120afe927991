/*
 * Event arguments that carry only the new value of a changed viewer property, typed by TProperty.
 */
using System;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView
{
    public class ViewerPropertyChangedEventArgs<TProperty> : EventArgs
    {
        public TProperty NewValue { get; private set; }

        public ViewerPropertyChangedEventArgs(TProperty newValue)
        {
            NewValue = newValue;
        }
    }
}
