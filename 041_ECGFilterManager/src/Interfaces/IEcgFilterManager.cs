using System;
using System.Collections.Generic;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ECGFilterManager.Interfaces
{
    /// <summary>
    /// Exceptions from queries and refiltering are wrapped in EcgFilterException. The exception is
    /// GetActiveFilters, which logs and returns an empty list.
    /// </summary>
    public interface IEcgFilterManager
    {
        /// <summary>
        /// Returns a list of active filters in the system
        /// </summary>
        /// <exception cref="EcgFilterException"></exception>
        IEnumerable<IEcgFilterDescriptor> GetActiveFilters();

        /// <summary>
        /// Checks if a device episode is already filtered with a concrete filter and template version.
        /// </summary>
        /// <param name="reportEntity">Entity of the report to check.</param>
        /// <param name="filterId">GUID string of the filter.</param>
        /// <param name="filterVersion">Version string of the filter</param>
        /// <returns>True if the device episode is already filtered otherwise false.</returns>
        /// <exception cref="EcgFilterException"></exception>
        bool IsDeviceEpisodeFiltered(IReportEntity reportEntity, string filterId, string filterVersion);

        /// <summary>
        /// Filters and/or refilters the passed in device episode.
        /// </summary>
        /// <param name="filterId">GUID string of the filter.</param>
        /// <param name="reportEntity">Entity of the report to check.</param>
        /// <exception cref="EcgFilterException"></exception>
        void ReFilterDeviceEpisode(string filterId, IReportEntity reportEntity);

        /// <summary>
        /// Creates the filter's COM object to read its name and version. The id comes back in upper
        /// case, and failures throw EcgFilterException.
        /// </summary>
        IEcgFilterDescriptor GetFilterDescriptor(string filterId);
    }
}
