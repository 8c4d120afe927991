/*
 * Holds one age-range bucket of a patients-by-age statistic, with its patient count and average
 * age. A bucket is built either empty for a given range or from a database row. Buckets sort by
 * range order with the Unspecified range placed last, and an extension method maps each range to
 * the localized label that AgeRangeString exposes.
 */
using System;
using System.Data;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.Enumerations;

namespace ObroRo.ReportsDataModel.Entities
{
    public class PatientsByAgeEntity : IPatientsByAgeEntity, IComparable<IPatientsByAgeEntity>
    {
        /// <summary>
        /// Creates an empty bucket for the given range, with zero count and zero average.
        /// </summary>
        internal PatientsByAgeEntity(AgeRange ageRange)
        {
            AgeRange = ageRange;
            PatientCount = 0;
            AverageAge = 0;
        }

        public PatientsByAgeEntity(IDataRecord dataRecord)
        {
            if (dataRecord == null)
            {
                throw new ArgumentNullException("dataRecord");
            }

            // These are unboxing casts, so a DBNull or a column of another boxed type throws
            // InvalidCastException instead of defaulting.
            AgeRange = (AgeRange)dataRecord["AgeRange"];
            PatientCount = (int)dataRecord["PatientCount"];
            AverageAge = (int)dataRecord["AverageAge"];
        }

        public AgeRange AgeRange { get; private set; }

        public int PatientCount { get; private set; }

        public int AverageAge { get; private set; }

        public string AgeRangeString { get { return AgeRange.ToLocalizedString(); } }

        #region IComparable<IPatientsByAgeEntity> Members

        /// <summary>
        /// Orders buckets by AgeRange, except that Unspecified always sorts after every other
        /// range; a null argument throws ArgumentNullException.
        /// </summary>
        public int CompareTo(IPatientsByAgeEntity byAgeEntity)
        {
            if (byAgeEntity == null)
            {
                throw new ArgumentNullException("byAgeEntity");
            }

            if (ReferenceEquals(byAgeEntity, this))
            {
                return 0;
            }

            if (AgeRange == AgeRange.Unspecified && byAgeEntity.AgeRange == AgeRange.Unspecified)
            {
                return 0;
            }

            // Example: this bucket as Unspecified against From0To10 returns 1, so this one goes
            // after; the reverse case returns -1 below.
            if (AgeRange == AgeRange.Unspecified)
            {
                return 1;
            }

            if (byAgeEntity.AgeRange == AgeRange.Unspecified)
            {
                return -1;
            }

            // Both ranges are specified here, so the enum's numeric order decides.
            return AgeRange.CompareTo(byAgeEntity.AgeRange);
        }

        #endregion
    }
}
namespace ObroRo.ReportsDataModel.Entities
{
    public static class PatientsByAgeEntityExtension
    {
        /// <summary>
        /// Maps an AgeRange to its resource string; for example, From0To10 uses the resource named
        /// less10.
        /// </summary>
        public static string ToLocalizedString(this AgeRange ageRange)
        {
            switch (ageRange)
            {
                case AgeRange.From0To10:
                    return ReportsDataModel.Resources.LocalizableStrings.less10;

                case AgeRange.From10To20:
                    return ReportsDataModel.Resources.LocalizableStrings.from10to20;

                case AgeRange.From20To30:
                    return ReportsDataModel.Resources.LocalizableStrings.from20to30;

                case AgeRange.From30To40:
                    return ReportsDataModel.Resources.LocalizableStrings.from30to40;

                case AgeRange.From40To50:
                    return ReportsDataModel.Resources.LocalizableStrings.from40to50;

                case AgeRange.From50To60:
                    return ReportsDataModel.Resources.LocalizableStrings.from50to60;

                case AgeRange.From60To70:
                    return ReportsDataModel.Resources.LocalizableStrings.from60to70;

                case AgeRange.From70To80:
                    return ReportsDataModel.Resources.LocalizableStrings.from70to80;

                case AgeRange.From80To90:
                    return ReportsDataModel.Resources.LocalizableStrings.from80to90;

                case AgeRange.Over90:
                    return ReportsDataModel.Resources.LocalizableStrings.over90;

                // Any value outside the listed cases, including undefined values cast from the
                // database, falls back to the Unspecified text.
                case AgeRange.Unspecified:
                default:
                    return ReportsDataModel.Resources.LocalizableStrings.Unspecified;
            }
        }
    }
}
