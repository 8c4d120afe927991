using System;
using ObroRo.CodeStatDataModel.BusinessLogic;

namespace ObroRo.CodeStat.Presentation
{
    public static class Constants
    {
        #region constants

        /// <summary>
        /// 25 MiB: 25*1024*1024 = 26,214,400 bytes. The product is computed as int and fits.
        /// </summary>
        public static readonly long MaxRecommendedTotalAttachmentsSize = 25*1024*1024;

        // These are "significantly less than" constants
        // These values are e.g. handled as null date during conversions, thus, all dates compared to those will
        //  go into one category: "Date is Mssing."
        public static readonly DateTime MinUIDateTime = new DateTime(1900, 1, 1);
        /// <summary>
        /// The upper bound covers the whole final day, through TimeHelper.EndOfDay.
        /// </summary>
        public static readonly DateTime MaxUIDateTime = TimeHelper.EndOfDay(new DateTime(2100, 12, 31));
        #endregion
    }
}
