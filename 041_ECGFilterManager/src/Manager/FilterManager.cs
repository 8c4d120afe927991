/*
 * Implements IEcgFilterManager over the COM ECG filters registered under the ECG filter category.
 * GetActiveFilters lists the filters once and caches the sorted result. IsDeviceEpisodeFiltered
 * finds the report's filtered report for a filter id and compares its version.
 * ReFilterDeviceEpisode creates the filter, replaces the episode's filtered report with a fresh
 * template, runs the filter over a FilterParams, commits its lead waveforms and marks the episode
 * reference changed. Failures in the public methods are wrapped in EcgFilterException, except the
 * scan, which logs and yields an empty list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ECGFilterManager.Resources;
using ECGFilterManager.Wrappers;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Interop.ECGFilterLib;
using ObroRo.Interop.LifenetInterfaceDefs;
using ECGFilterManager.Interfaces;
using ObroRo.CSS.ToolBox.ComHelpers;

namespace ECGFilterManager.Manager
{
    internal class FilterManager : IEcgFilterManager
    {
        /// <summary>
        /// Null until the first GetActiveFilters call, then kept for the life of this instance, so
        /// filters registered later are not seen.
        /// </summary>
        private IEnumerable<IEcgFilterDescriptor> _filterDescriptors;

        #region IEcgFilterManager interface Members

        public IEnumerable<IEcgFilterDescriptor> GetActiveFilters()
        {
            // A failed scan returns an empty array. That array is non-null, so it is cached too
            // and the scan is not retried.
            return _filterDescriptors ?? (_filterDescriptors = ScanRegisteredFilters());
        }

        public bool IsDeviceEpisodeFiltered(IReportEntity reportEntity, string filterId, string filterVersion)
        {
            try
            {
                using (var deviceEpisodeRef = reportEntity.CreateDeviceEpisodeReference())
                {
                    var report = deviceEpisodeRef.Value.Report();
                    var filteredReports = report.FilteredReports;
                    var filteredReport = filteredReports.GetItemByFilterID(filterId);
                    // The version must match exactly and case-sensitively. A stored "1.0" against
                    // a requested "1.00" returns false, and so does a missing filtered report.
                    return filteredReport != null && filteredReport.FilterVersion == filterVersion;
                }
            }
            catch (Exception error)
            {
                throw new EcgFilterException(NonLocalizableStrings.ErrorIsDeviceEpisodeFiltered, error);
            }
        }

        public void ReFilterDeviceEpisode(string filterId, IReportEntity reportEntity)
        {
            try
            {
                using (var deviceEpisodeRef = reportEntity.CreateDeviceEpisodeReference())
                {
                    var caseWrapper = new CaseWrapper(reportEntity);

                    ReFilterDeviceEpisodeInt(caseWrapper, deviceEpisodeRef, filterId);

                    // Reached only if refiltering completed. On any exception the reference is
                    // disposed without being marked.
                    deviceEpisodeRef.MarkAsChanged();
                }
            }
            catch (Exception error)
            {
                // This also wraps the ArgumentException raised when the filter can't be created.
                throw new EcgFilterException(string.Format(CultureInfo.InvariantCulture,
                    NonLocalizableStrings.ErrorReFilterDeviceEpisode, filterId), error);
            }
        }

        public IEcgFilterDescriptor GetFilterDescriptor(string filterId)
        {
            try
            {
                using (var ecgFilter = new DisposableCom<IECGFilter>(ComUtils.GetComInstance<IECGFilter>(filterId)))
                {
                    // The id is upper-cased here, but ScanRegisteredFilters uses Guid.ToString,
                    // which gives lowercase hex, so ids from the two paths differ in case. Name
                    // and version are read before the COM object is disposed.
                    return new FilterDescriptor(filterId.ToUpper(), ecgFilter.Value.FilterName, ecgFilter.Value.Version);
                }
            }
            catch (Exception error)
            {
                throw new EcgFilterException(NonLocalizableStrings.ErrorGetFilterDescriptor, error);
            }
        }

        #endregion

        private static IEnumerable<IEcgFilterDescriptor> ScanRegisteredFilters()
        {
            try
            {
                var result = new List<IEcgFilterDescriptor>();
                ComUtils.EnumComCategory(
                    ComUtils.CatidEcgFilter,
                    clsId =>
                    {
                        IECGFilter ecgFilter = null;
                        // Each CLSID is tried on its own. A filter that fails to create or to
                        // report its name is logged and skipped, and the rest are still listed.
                        try
                        {
                            ecgFilter = ComUtils.GetComInstance<IECGFilter>(ref clsId);
                            result.Add(new FilterDescriptor(clsId.ToString(), ecgFilter.FilterName, ecgFilter.Version));
                        }
                        catch (Exception error)
                        {
                            LogAgent.Error(error, NonLocalizableStrings.ErrorScanCreateFilter, clsId);
                        }
                        finally
                        {
                            // Released in every case, after name and version have been copied into
                            // the descriptor.
                            if (ecgFilter != null) System.Runtime.InteropServices.Marshal.FinalReleaseComObject(ecgFilter);
                        }
                    });
                // Sorted by display name with the current culture, ignoring case, and returned
                // read-only.
                result.Sort((IEcgFilterDescriptor x1, IEcgFilterDescriptor x2) =>
                    string.Compare(x1.FilterName, x2.FilterName, StringComparison.CurrentCultureIgnoreCase));
                return result.AsReadOnly();
            }
            catch (Exception error)
            {
                // Reached when the category enumeration itself fails.
                LogAgent.Error(error, NonLocalizableStrings.ErrorScanRegisteredFilters);
                return new IEcgFilterDescriptor[0];
            }
        }

        private static void ReFilterDeviceEpisodeInt(CaseWrapper caseWrapper,
            ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters.IDeviceEpisodeReference deviceEpisodeRef,
            string filterId)
        {
            var filteredReports = deviceEpisodeRef.Value.Report().FilteredReports;
            IECGFilter filter;
            try
            {
                // A creation failure becomes an ArgumentException whose message includes the
                // filter id.
                filter = ComUtils.GetComInstance<IECGFilter>(filterId);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(string.Format(
                    CultureInfo.InvariantCulture,
                    NonLocalizableStrings.ErrorCantLoadFilter,
                    filterId), ex);
            }

            try
            {
                // remove filtered report if exists and create a new one
                try
                {
                    var filteredReport = filteredReports.GetItemByFilterID(filterId);
                    if (filteredReport != null)
                    {
                        // Any existing filtered report for this filter is dropped first.
                        // AddTemplate then creates a new, empty one with the filter's current name
                        // and version.
                        filteredReports.RemoveByFilterID(filterId);
                    }
                    filteredReport = filteredReports.AddTemplate(filterId, filter.FilterName, filter.Version);

                    using (var filterParams = new FilterParams(caseWrapper, deviceEpisodeRef, filteredReport))
                    {
                        // The filter writes into the wrappers, and Commit then pushes each lead
                        // waveform into the new filtered report. Commit runs inside the using
                        // block, before Dispose deletes any temporary device episode copy.
                        filter.Filter(filterParams);
                        filterParams.Commit();
                    }
                }
                catch
                {
                    // On failure, the newly added filtered report is removed as well. The old one
                    // was already removed, so the episode is left with no filtered report for this
                    // filter.
                    var filteredReport = filteredReports.GetItemByFilterID(filterId);
                    if (filteredReport != null)
                    {
                        filteredReports.Remove(filteredReport);
                    }
                    throw;
                }
            }
            finally
            {
                // Runs whether filtering succeeded or failed.
                System.Runtime.InteropServices.Marshal.FinalReleaseComObject(filter);
            }
        }
    }
}
