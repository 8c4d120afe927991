using System.Collections.Generic;
using System.Linq;

namespace ObroRo.ReportsDataModel
{
    /// <summary>
    /// Statistic calculations over lists of values.
    /// </summary>
    public static class StatisticHelper
    {
        /// <summary>
        /// Calculates the median of the list. The list is sorted in place.
        /// </summary>
        /// <param name="list">The values.</param>
        /// <returns>The median, or NaN for an empty list.</returns>
        public static double Median(this List<double> list)
        {
            if (list.Count == 0)
                return double.NaN;

            // Sorts the caller's list in place.
            list.Sort();
            // Halving each middle value before adding them avoids overflow near double.MaxValue;
            // for [1, 3, 5, 7] the result is 1.5 + 2.5 = 4.
            if (list.Count % 2 == 0)
                return list[list.Count / 2 - 1] / 2d + list[list.Count / 2] / 2d;

            return list[list.Count / 2];
        }

        /// <summary>
        /// Calculates the n-th percentile of the data. The data is sorted in place.
        /// </summary>
        /// <param name="data">The values.</param>
        /// <param name="nthPercentile">The percentile.</param>
        /// <returns>The percentile value, or NaN for empty data.</returns>
        public static double NthPercentile(this List<double> data, int nthPercentile)
        {
            int count = data.Count();
            if (count == 0)
                return double.NaN;

            data.Sort();
            // The rank is 1-based. With 5 values and the 90th percentile, rank = 4 × 0.9 + 1 =
            // 4.6, which gives 0.6 of the way from the 4th to the 5th sorted value.
            double rank = (count - 1) * nthPercentile / 100d + 1d;
            int rankIndex = (int)rank;
            // Ranks outside 1 to count, including those from percentiles below 0 or above 100,
            // return the smallest or largest value.
            if (rank <= 1d)
                return data.ElementAt(0);
            if (rankIndex >= count)
                return data.ElementAt(count - 1);

            double fraction = rank - rankIndex;
            return data.ElementAt(rankIndex - 1) + fraction * (data.ElementAt(rankIndex) - data.ElementAt(rankIndex - 1));
        }
    }
}
