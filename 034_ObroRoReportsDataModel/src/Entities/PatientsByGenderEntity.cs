/*
 * Holds one gender and its patient count for a report. It is built either empty (count 0) for a
 * given gender or from a data record's Gender and PatientCount columns. CompareTo orders entries
 * by the enum value of Gender, places Unknown and Unspecified after every other gender, and treats
 * those two as equal to each other.
 */
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ReportsDataModel.Entities.Abstract;
using System;
using System.Data;

namespace ObroRo.ReportsDataModel.Entities
{
    public class PatientsByGenderEntity : IPatientsByGenderEntity
    {
        #region Constructors

        internal PatientsByGenderEntity(PatientGender patientGender)
        {
            this.PatientCount = 0;
            this.Gender = patientGender;
        }

        public PatientsByGenderEntity(IDataRecord dataRecord)
        {
            if (dataRecord == null) throw new ArgumentNullException("dataRecord");

            // Both columns are cast by unboxing, so they must hold boxed values of the enum's
            // underlying type and of Int32; a DBNull or any other type throws
            // InvalidCastException.
            this.Gender = (PatientGender)dataRecord["Gender"];
            this.PatientCount = (Int32)dataRecord["PatientCount"];
        }

        #endregion

        #region IPatientsByGenderEntity Implementation

        /// <summary>
        /// Gets the gender.
        /// </summary>
        public PatientGender Gender { get; private set; }

        /// <summary>
        /// Gets the gender in the current UI culture's base language.
        /// </summary>
        public String GenderString { get { return this.Gender.ToLocalizedString(); } }

        /// <summary>
        /// Gets the patient count.
        /// </summary>
        public Int32 PatientCount { get; private set; }

        #endregion

        public Int32 CompareTo(IPatientsByGenderEntity byGenderEntity)
        {
            if (byGenderEntity == null) throw new ArgumentNullException("byGenderEntity");

            if (ReferenceEquals(this, byGenderEntity))
                return 0;

            if ((this.Gender == PatientGender.Unknown || this.Gender == PatientGender.Unspecified) &&
                (byGenderEntity.Gender == PatientGender.Unknown || byGenderEntity.Gender == PatientGender.Unspecified))
            {
                return 0;
            }

            // Example: if this is Unknown and the other is a known gender, the result is 1, so
            // this entry sorts after it.
            if (this.Gender == PatientGender.Unknown || this.Gender == PatientGender.Unspecified)
            {
                return 1;
            }

            if (byGenderEntity.Gender == PatientGender.Unknown || byGenderEntity.Gender == PatientGender.Unspecified)
            {
                return -1;
            }

            // Both genders are known here, so the enum's numeric order decides.
            return this.Gender.CompareTo(byGenderEntity.Gender);
        }
    }
}
