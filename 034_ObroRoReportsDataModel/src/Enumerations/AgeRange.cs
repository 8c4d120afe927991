namespace ObroRo.ReportsDataModel.Enumerations
{
    /// <summary>
    /// Defines patient age ranges used by report.
    /// </summary>
    public enum AgeRange
    {
        /// <summary>
		/// The range is Unspecified (not specified in record)
        /// </summary>
        Unspecified = 0,

        /// <summary>
		/// The range is from 0 to 10
		/// </summary>
		From0To10,

		/// <summary>
		/// The range is from 10 to 20
		/// </summary>
		From10To20,

		/// <summary>
		/// The range is from 20 to 30
		/// </summary>
		From20To30,

		/// <summary>
		/// The range is from 30 to 40
		/// </summary>
		From30To40,

		/// <summary>
		/// The range is from 40 to 50
		/// </summary>
		From40To50,

		/// <summary>
		/// The range is from 50 to 60
		/// </summary>
		From50To60,

		/// <summary>
		/// The range is from 60 to 70
		/// </summary>
		From60To70,

		/// <summary>
		/// The range is from 70 to 80
		/// </summary>
		From70To80,

		/// <summary>
		/// The range is from 80 to 90
		/// </summary>
		From80To90,

		/// <summary>
		/// The range is greater that 90
		/// </summary>
		Over90,
    }
}
