using System;
using ObroRo.ReportsDataModel.Entities.Abstract;
using System.Data;
using ObroRo.CodeStatDataModel.Utils;

namespace ObroRo.ReportsDataModel.Entities
{
    /// <summary>
    /// Entity that is containing data in order to present patients by race distribution 
    /// </summary>
    public class PatientsByRaceEntity : IPatientsByRaceEntity
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PatientsByRaceEntity"/> class.
        /// </summary>
        /// <param name="dataRecord">The data record.</param>
        public PatientsByRaceEntity(IDataRecord dataRecord)
        {
            if (dataRecord == null) throw new ArgumentNullException("dataRecord");

            // A null race becomes an empty string.
            Race = dataRecord["Race"].GetNullableDataField(string.Empty);
            // This unboxing cast throws InvalidCastException unless the column holds a boxed int,
            // so a null or a long value fails here.
            PatientCount = (int) dataRecord["PatientCount"];
        }
        #endregion // Constructors

        #region IPatientsByRaceEntity Members

        /// <summary>
        /// Gets the patient race.
        /// </summary>
        /// <value>The race.</value>
        public string Race { get; private set; }

        /// <summary>
        /// Gets the patients count.
        /// </summary>
        /// <value>The patient count.</value>
        public int PatientCount { get; private set; }

        #endregion // IPatientsByRaceEntity Members
    }
}
