/*
 * Scales a TimeSpan by a factor and rounds to whole ticks. Division multiplies by the reciprocal.
 */
using System;

namespace ObroRo.CSS.ToolBox
{
    public static class TimeSpanHelper
    {
        public static TimeSpan MultiplyBy(this TimeSpan timeSpan, double multiplier)
        {
            if (double.IsNaN(multiplier) || double.IsInfinity(multiplier))
            {
                throw new ArgumentOutOfRangeException("multiplier");
            }

            return TimeSpan.FromTicks((long)Math.Round(timeSpan.Ticks*multiplier));
        }

        public static TimeSpan DivideBy(this TimeSpan timeSpan, double divider)
        {
            // A divider of zero gives an infinite reciprocal, which MultiplyBy rejects with
            // ArgumentOutOfRangeException.
            return timeSpan.MultiplyBy(1.0/divider);
        }
    }
}
