using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    /// <summary>
    /// Extensions to PatientSex enum
    /// </summary>
    public static class PatientSexExtensions
    {
        /// <summary>
        /// Converts the patient sex to a patient gender.
        /// </summary>
        /// <param name="sex"> patient sex. </param>
        public static PatientGender ToPatientGender(this PatientSex sex)
        {
            switch (sex)
            {
                case PatientSex.FemaleUI:
                    return PatientGender.Female;

                case PatientSex.MaleUI:
                    return PatientGender.Male;

                case PatientSex.UnknownUI:
                    return PatientGender.Unknown;

                // Every other PatientSex value becomes Unspecified instead of throwing. This makes
                // the mapping total but lossy.
                default:
                    return PatientGender.Unspecified;
            }
        }
    }
}
