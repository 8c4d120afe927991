/*
 * Status bar item that shows the current position as time elapsed from the timeline start, next to
 * the total timeline duration, each formatted by TimeSpanToStringConverter; the tooltip repeats
 * the value in its own format.
 */
using System;
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.Common.Presentation.Converters;
using ObroRo.Common.Presentation.StatusBar;
using System.Diagnostics.CodeAnalysis;
using TimeInterval = ObroRo.CodeStatDataModel.TimeInterval;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.ViewModels
{
    public class TimePositionStatusBarItemViewModel : StatusBarItemViewModel
    {
        public TimePositionStatusBarItemViewModel()
            : base(string.Empty, item => string.Format(LocalizableCaseViewStrings.TimePositionStatusBarElapsedTimeToolTipFormatString, item.Value))
        {
        }

        public void Update(TimeInterval timelineBounds, DateTime currentPosition)
        {
            // Elapsed time is measured from the bounds' StartTime, so a position before the start
            // gives a negative span.
            var currentElapsedTime = TimeSpanToStringConverter.Convert(currentPosition - timelineBounds.StartTime);
            var totalElapsedTime = TimeSpanToStringConverter.Convert(timelineBounds.Duration);

            Value = string.Format(LocalizableCaseViewStrings.TimePositionElapsedTimeValueFormatString, currentElapsedTime,
                                  totalElapsedTime);
        }
    }
}
