using ObroRo.ReportsDataModel.Entities.Abstract;

namespace ObroRo.ReportsDataModel.Entities
{
    /// <summary>
    /// Entity for 'Cardiac Survival vs. Response Time' report.
    /// </summary>
    internal class CardiacSurvivalVsResponseTimeEntity : ICardiacSurvivalVsResponseTimeEntity
    {
        #region Constructors
 
        /// <summary>
        /// Initializes a new instance of the <see cref="CardiacSurvivalVsResponseTimeEntity"/> class.
        /// </summary>
        /// <param name="intervalNumber">The interval number.</param>
        public CardiacSurvivalVsResponseTimeEntity(int intervalNumber)
        {
            // Interval numbers run from 1 to 16. The counts start at zero and can be changed only
            // inside this assembly.
            IntervalNumber = intervalNumber;
        }
        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the interval number in minutes.
        /// </summary>
        /// <value>The interval number in minutes.</value>
        public int IntervalNumber { get; internal set; }

        /// <summary>
        /// Gets or sets the survived count.
        /// </summary>
        /// <value>The survived count.</value>
        public int SurvivedCount { get; internal set; }

        /// <summary>
        /// Gets or sets the case count.
        /// </summary>
        /// <value>The case count.</value>
        public int CaseCount { get; internal set; }
          
        #endregion // Properties
    }
}
