/*
 * A drawable element of the periodic CPR view takes its layout from the period lines, a line width
 * and a full line's duration, then paints onto a Graphics using icons from the factory.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace ObroRo.CSS.CPRControls.CPRPeriodicQuikView.Graphic
{
    internal interface ICPRPeriodicQuikViewElement
    {
        void SetLayout( ReadOnlyCollection<CPRQuikViewPeriodLine> lines, Int32 lineWidth, TimeSpan fullLineDuration );

        void Draw( Graphics gr, CprIconFactory cprIconFactory );
    }
}
