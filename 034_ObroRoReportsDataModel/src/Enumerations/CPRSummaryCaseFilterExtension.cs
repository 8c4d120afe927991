/*
 * Maps each of the three CPRSummaryCaseFilter values to its localized display text from
 * LocalizableStrings. Any other value, such as an undefined integer cast to the enum, throws
 * ArgumentOutOfRangeException, so a new filter member needs its own case here.
 */
using System;
using ObroRo.ReportsDataModel.Resources;

namespace ObroRo.ReportsDataModel.Enumerations
{
    public static class CPRSummaryCaseFilterExtension
    {
        public static string ToLocalizedString(this CPRSummaryCaseFilter cprSummaryCaseFilter)
        {
            switch (cprSummaryCaseFilter)
            {
                case CPRSummaryCaseFilter.All:
                    return LocalizableStrings.AllCases;
                case CPRSummaryCaseFilter.DoNotMatchCriteria:
                    return LocalizableStrings.DoNotMatchCriteria;
                case CPRSummaryCaseFilter.MatchCriteria:
                    return LocalizableStrings.MatchCriteria;
                default:
                    throw new ArgumentOutOfRangeException("cprSummaryCaseFilter");
            }
        }
    }
}
