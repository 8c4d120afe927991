using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ReportsDataModel.Enumerations;

namespace ObroRo.ReportsDataModel.ReportDataConfig.Abstract
{
    /// <summary>
    /// This interface encapsulates Cardiac Arrest report configuration.
    /// </summary>
    public interface ICardiacArrestSummaryConfiguration
    {
        /// <summary>
        /// Gets the initial rythm type.
        /// </summary>
        InitialRhythmType InitialRythmType { get; }

        /// <summary>
        /// Gets the bystander CPR.
        /// </summary>
        CardiacBystanderCPR BystanderCPR { get; }
    }
}
