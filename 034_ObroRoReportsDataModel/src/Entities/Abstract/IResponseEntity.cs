/*
 * Response-time statistics for one responder type: a responder count, then minimum, maximum,
 * median, ninetieth and difference intervals. Each TimeSpan is nullable, so any statistic may be
 * absent, and each has a string counterpart for display.
 */
using System;

namespace ObroRo.ReportsDataModel.Entities.Abstract
{
    public interface IResponseEntity
    {
        string ResponderType { get; }

        int RespondersCount { get; }

        TimeSpan? MinResponseInterval { get; }

        string MinResponseIntervalString { get; }

        TimeSpan? MaxResponseInterval { get; }

        string MaxResponseIntervalString { get; }

        TimeSpan? MedianTimeInterval { get; }

        string MedianTimeIntervalString { get; }

        TimeSpan? NinetiethTimeInterval { get; }

        string NinetiethTimeIntervalString { get; }

        TimeSpan? Difference { get; }

        string DifferenceString { get; }
    }
}
