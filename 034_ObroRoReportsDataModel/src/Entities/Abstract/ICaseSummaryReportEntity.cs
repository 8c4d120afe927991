/*
 * Case totals for analyses, shocks and twelve-leads, total paced time as a TimeSpan, plus notes
 * and comments.
 */
using System;

namespace ObroRo.ReportsDataModel.Entities.Abstract {
    public interface ICaseSummaryReportEntity {
        int TotalAnalyses { get;  }

        int TotalShocks { get; }

        int TotalTwelveLeads { get;  }

        TimeSpan TotalTimePaced { get; }

        string Notes {  get; }

        string Comments { get; }
}
}
