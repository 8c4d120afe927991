/*
 * Computes median, mean and percentile over nullable time spans, ignoring null entries and
 * returning null when no values remain. The queries are deferred, so the source is enumerated more
 * than once per call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObroRo.ReportsDataModel.Extensions
{
    internal static class StatisticExtention
    {
        public static TimeSpan? Median(this IEnumerable<TimeSpan?> source)
        {
            var sorted = from v in source
                         where v.HasValue
                         orderby v
                         select v;

            var count = sorted.Count();

            if (count == 0)
            {
                return null;
            }

            if (count == 1)
            {
                return sorted.First();
            }

            // With an odd count the middle element is the median. For 5 values, count/2 = 2
            // selects the third smallest.
            if (count % 2 != 0)
            {
                return sorted.ElementAt(count/2);
            }

            // With an even count the median is the mean of the two middle values. For 1s, 2s, 3s
            // and 4s it skips 1 and takes 2s and 3s, giving 2.5s.
            var take = sorted.Skip(count/2 - 1).Take(2);
            return take.Average();
        }

        public static TimeSpan? Average(this IEnumerable<TimeSpan?> source)
        {
            var filteredSource = source.Where(x => x.HasValue);
            Int32 count = filteredSource.Count();

            if (count == 0)
            {
                return null;
            }

            // Enumerable.Sum on longs is checked, so a huge tick total throws OverflowException.
            // The integer division truncates toward zero.
            var ticksAverage = filteredSource.Select(x=>x.GetValueOrDefault().Ticks).Sum() / count;
            return new TimeSpan(ticksAverage);
        }

        public static TimeSpan? Percentile(this IEnumerable<TimeSpan?> source, Int32 value)
        {
            if (value < 0 || value > 100)
            {
                new ArgumentOutOfRangeException("value");
            }

            var filteredSource = source.Where(x => x.HasValue);

            Int32 count = filteredSource.Count();
            if (count == 0)
            {
                return null;
            }

            if (count == 1)
            {
                return filteredSource.First();
            }

            // The index is rounded down. For 10 values and 90 it is 9, the largest. For 100 it is
            // 10, which is clamped below to 9.
            Int32 number = (count * value) / 100;
            if (number >= count)
            {
                number = count - 1;
            }

            filteredSource = from v in filteredSource
                             orderby v
                             select v;
            return filteredSource.ElementAt(number);
        }
    }
}
