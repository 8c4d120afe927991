using System.Data;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Utils;

namespace ObroRo.ReportsDataModel.Entities
{
    /// <summary>
    /// Case entity that is preventing the complete calculation for cardiac survival vs response time.
    /// </summary>
    internal class CardiacSurvivalVsResponseTimeIncompleteCaseEntity : ICardiacSurvivalVsResponseTimeIncompleteCaseEntity
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CardiacSurvivalVsResponseTimeIncompleteCaseEntity"/> class.
        /// </summary>
        /// <param name="startPointAvailable">if set to <c>true</c> [start point available].</param>
        /// <param name="endPointAvailable">if set to <c>true</c> [end point available].</param>
        /// <param name="outcomeAvailable">if set to <c>true</c> [survived available].</param>
        /// <param name="dataRecord">The data record.</param>
        public CardiacSurvivalVsResponseTimeIncompleteCaseEntity(bool startPointAvailable, bool endPointAvailable,
            bool outcomeAvailable, IDataRecord dataRecord)
        {
            // The flags record which of start time, end time and outcome the record contained.
            StartPointAvailable = startPointAvailable;
            EndPointAvailable = endPointAvailable;
            OutcomePointAvailable = outcomeAvailable;

            // Missing identifiers become empty strings, so the report never receives null.
            IncidentId = dataRecord["UserEnteredIncidentID"].GetNullableDataField(string.Empty);
            PatientId = dataRecord["UserEnteredPatientID"].GetNullableDataField(string.Empty);

            // This constructor covers missing data, not inconsistent data, so both points count as
            // valid by default.
            StartPointValid = true;
            EndPointValid = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CardiacSurvivalVsResponseTimeIncompleteCaseEntity"/> class.
        /// </summary>
        /// <param name="startPointValid">if set to <c>true</c> [start point valid].</param>
        /// <param name="endPointValid">if set to <c>true</c> [end point valid].</param>
        /// <param name="dataRecord">The data record.</param>
        public CardiacSurvivalVsResponseTimeIncompleteCaseEntity(bool startPointValid, bool endPointValid, IDataRecord dataRecord)
            : this(true, true, true, dataRecord)
        {
            // Used when all data is present but the times are inconsistent. The chained call marks
            // everything available, and these assignments run afterwards, so they replace the
            // valid-by-default values.
            StartPointValid = startPointValid;
            EndPointValid = endPointValid;
        }
        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Gets a value indicating whether [start point available].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [start point available]; otherwise, <c>false</c>.
        /// </value>
        public bool StartPointAvailable { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [end point available].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [end point available]; otherwise, <c>false</c>.
        /// </value>
        public bool EndPointAvailable { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [survived available].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [survived available]; otherwise, <c>false</c>.
        /// </value>
        public bool OutcomePointAvailable { get; private set; }

        /// <summary>
        /// Gets the incident id.
        /// </summary>
        /// <value>The incident id.</value>
        public string IncidentId { get; private set; }

        /// <summary>
        /// Gets the patient id.
        /// </summary>
        /// <value>The patient id.</value>
        public string PatientId { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [start point valid].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [start point valid]; otherwise, <c>false</c>.
        /// </value>
        public bool StartPointValid { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [end point valid].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [end point valid]; otherwise, <c>false</c>.
        /// </value>
        public bool EndPointValid { get; private set; }
        #endregion // Properties
    }
}
