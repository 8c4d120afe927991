namespace ObroRo.SDK.Extended.CaseModel
{
    using ObroRo.SDK.CaseModel;
    using ObroRo.SDK.Types;

    /// <summary>
    /// This interface is used to extend the patient with additional authoring capability.
    /// </summary>
    public interface IPatientEx : IPatient
    {
        /// <summary>
        /// Gets or sets the patient birth date.
        /// </summary>
        /// <value>
        /// The birth date.
        /// </value>
        SdkComNullableDateTime BirthDate { get; set; }

        /// <summary>
        /// Gets or sets the patient age.
        /// </summary>
        /// <value>
        /// The age.
        /// </value>
        SdkPatientAge Age { get; set; }
    }
}
