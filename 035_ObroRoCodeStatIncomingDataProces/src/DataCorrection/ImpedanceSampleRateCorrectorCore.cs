namespace ObroRo.CodeStat.IncomingDataProcessor.DataCorrection
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ObroRo.CodeStat.IncomingDataProcessor.Resources;
    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.CodeStatDataModel.Entities.Enumerations;
    using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
    using ObroRo.CSS.ToolBox.Exceptions;
    using ObroRo.CSS.ToolBox.ServiceLocator;
    using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
    using ObroRo.Interop.LifenetInterfaceDefs;
    using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

    /// <summary>
    /// Corrects an error in LSL/LP12/LP15 devices which recorded the impedance signal
    /// with the wrong sample rate.
    /// </summary>
    internal class ImpedanceSampleRateCorrectorCore
    {
        /// <summary>
        /// The new sample rate in mHz, defined by LLink.
        /// </summary>
        private const int ImpedanceSampleRateMilliHz = 61038;

        /// <summary>
        /// The lead id of the waveform that needs to be corrected. 
        /// (LLink defines this as a constant.)
        /// </summary>
        private const int ImpedanceLeadId = 246;

        /// <summary>
        /// These are the configuration values for ImpedanceCorrection: -1 skips the LP15 revision
        /// check.
        /// </summary>
        private const int LP15VersionUnknown = -1;
        private const int LP15VersionDisableForAllDevices = -3;

        /// <summary>
        /// An object storing all the LastPDO intervals in the report.
        /// Used to correct the resampled data.
        /// </summary>
        private readonly Dictionary<int, int> _dicLastPDOIntervals = new Dictionary<int, int>();

        /// <summary>
        /// The configuration service must be registered before this class is constructed, because
        /// it is looked up here once.
        /// </summary>
        private readonly IProductConfiguration _productConfiguration
            = ApplicationWideServices.Lookup<IConfigurationService>().Configuration;

        /// <summary>
        /// The sample rate before correction (in milli Hz).
        /// </summary>
        private int _lastPDOSampleRateMilliHz;

        private static readonly Version NewLP12ToDevObjVersion = new Version(3, 2, 5);

        private const double MilliFactor = 1000.0;

        /// <summary>
        /// Corrects the specified case.
        /// </summary>
        /// <param name="caseEntity">The case.</param>
        public void CorrectCase(ICaseEntity caseEntity)
        {
            foreach (IDevicePatientRecordEntity devicePatientRecord in caseEntity.DevicePatientRecords)
            {
                foreach (IReportEntity caseReport in devicePatientRecord.Reports)
                {
                    if (caseReport.Type == Interop.LifenetInterfaceDefs.ReportType.ReportType_PDOFiltered &&
                        IsSupportedDevice(caseReport.ParentDevicePatientRecord.DeviceModel))
                    {
                        // The episode reference is disposed after each report, even when the
                        // correction throws.
                        using (var deviceEpisode = caseReport.CreateDeviceEpisodeReference())
                        {
                            CorrectSingleCaseReport(caseReport, deviceEpisode);
                        }
                    }
                }
            }
        }

        private void CorrectSingleCaseReport(IReportEntity reportEntity, IDeviceEpisodeReference deviceEpisode)
        {
            // The CPR events are shifted only after the waveform was rescaled. They depend on the
            // old rate and the segment deltas recorded there. If the PDO was skipped, its CDAC
            // result stays unchanged.
            bool resultsNeedsCorrection = CorrectSinglePDOInMemory(deviceEpisode);
            if (resultsNeedsCorrection)
            {
                CorrectCDACResults(reportEntity);
            }
        }

        /// <summary>
        /// Corrects the PDO in memory.
        /// </summary>
        /// <param name="deviceEpisode">The device episode.</param>
        /// <returns>true if the CDAC results needs to be corrected.</returns>
        /// <exception cref="ArgumentException"><c>ArgumentException</c>.</exception>
        /// <exception cref="ResuscitationSuiteException">ResuscitationSuiteException.</exception>
        private bool CorrectSinglePDOInMemory(IDeviceEpisodeReference deviceEpisode)
        {
            // The same instance handles every report in the case, so the segment deltas and the
            // old rate from the previous report are cleared first. CorrectSingleCDACResult reads
            // the old rate, so it must run after this method.
            ResetCache();

            if (!IsPDONeedsCorrection(deviceEpisode))
            {
                return false;
            }

            if (deviceEpisode.Value.Report().ReportType != Interop.LifenetInterfaceDefs.ReportType.ReportType_PDOFiltered)
            {
                return false;
            }

            // CorrectCase filters on the entity's model, but this rechecks the model string stored
            // in the episode itself. A mismatch is treated as an error, not a skip.
            if (!IsSupportedDevice(deviceEpisode.Value.Device().ModelType.GetDeviceModelFromString()))
            {
                // We should never get here, so it's an exception.
                throw new ArgumentException(
                    string.Format(NonLocalizableStrings.UnsupportedDeviceType, deviceEpisode.Value.Device().ModelType));
            }

            double resamplingFactorImpedance = 0.0;

            foreach (IWaveform waveform in deviceEpisode.Value.Report().Waveforms())
            {
                if (waveform.LeadID != ImpedanceLeadId)
                {
                    continue;
                }

                // The factor comes from the first impedance waveform only. Any later impedance
                // waveform is rescaled with that same factor.
                if (resamplingFactorImpedance == 0.0)
                {
                    var sampleRate = waveform.SampleRate;
                    _lastPDOSampleRateMilliHz = sampleRate;
                    // The stored rate is rounded to whole Hz before dividing. Example: 125000 mHz
                    // gives 125 Hz, and 61.038 / 125 = 0.488304.
                    resamplingFactorImpedance = (ImpedanceSampleRateMilliHz/MilliFactor)/
                                                (int) ((sampleRate/MilliFactor) + 0.5);
                }

                // This is set before the segment loop, so the segment times below use the
                // corrected rate.
                waveform.SampleRate = ImpedanceSampleRateMilliHz;

                foreach (ISegment segment in waveform.Segments())
                {
                    // Sample numbers are 1-based, so sample 1 stays 1. Example with factor
                    // 0.488304: 1001 becomes round(1000 * 0.488304 + 1) = 489.
                    var newStartSample = (int) Math.Round(((segment.AbsoluteSample - 1)*resamplingFactorImpedance) + 1,
                                                          0);
                    // This must run before AbsoluteSample is overwritten, because it keys the
                    // delta by the old start. For the example, the key is 1001 and the delta is
                    // -512.
                    AddLastPDOInterval(segment.AbsoluteSample, newStartSample);
                    segment.AbsoluteSample = newStartSample;

                    // The time offset is zero-based, while the end sample is inclusive of the last
                    // sample.
                    var startSample = segment.AbsoluteSample - 1;
                    var endSample = startSample + segment.NumberOfSamples - 1;
                    segment.StartDate = ComputeTimeFromSampleNumber(deviceEpisode.Value.Report().PowerOnDateTime,
                                                                    startSample,
                                                                    waveform.SampleRate);
                    segment.EndDate = ComputeTimeFromSampleNumber(deviceEpisode.Value.Report().PowerOnDateTime,
                                                                  endSample,
                                                                  waveform.SampleRate);
                }
            }

            foreach (IRegionMapping mapping in deviceEpisode.Value.Report().RegionMappings())
            {
                if (mapping.LeadID != ImpedanceLeadId)
                {
                    continue;
                }

                // A zero factor means no impedance waveform was found. Impedance mappings without
                // one cannot be scaled.
                if (resamplingFactorImpedance == 0.0)
                {
                    throw new ResuscitationSuiteException(
                        NonLocalizableStrings.ImpedanceRegionMappingsMismatch);
                }

                mapping.StartSample = (int) Math.Round(((mapping.StartSample - 1)*resamplingFactorImpedance) + 1, 0);
            }

            // IsPDOAlreadyCorrected checks this same "/IMPR" tag, so the two strings must match to
            // prevent a second correction.
            ConverterInfo.MarkPDOAsCorrected(deviceEpisode.Value, "/IMPR");
            deviceEpisode.MarkAsChanged();
            return true;
        }

        /// <summary>
        /// Corrects the CDAC results.
        /// </summary>
        /// <param name="reportEntity">The report.</param>
        private void CorrectCDACResults(IReportEntity reportEntity)
        {
            // A rate of 0 or less is skipped, because it is the divisor in
            // CorrectSingleCDACResult.
            if (!reportEntity.CPRData.CVDACResult.IsCDACFailed &&
                reportEntity.CPRData.CVDACResult.SampleRateHz > 0)
            {
                CorrectSingleCDACResult(reportEntity.CPRData.CVDACResult);
            }
        }

        /// <summary>
        /// Corrects the single CDAC result.
        /// </summary>
        /// <param name="cvdacResult">The CVDAC result.</param>
        private void CorrectSingleCDACResult(ICVDACResultEntity cvdacResult)
        {
            // The rate is still 0 when the report had no impedance waveform.
            if (_lastPDOSampleRateMilliHz == 0)
            {
                throw new ResuscitationSuiteException(NonLocalizableStrings.UnableToCorrectSingleCDACResult);
            }

            // This is the old PDO rate over the CDAC rate. Example: 125000 mHz and 125 Hz give
            // 1.0, so only the segment delta moves the events.
            var resamplingFactor = (double) _lastPDOSampleRateMilliHz/(cvdacResult.SampleRateHz*MilliFactor);

            CorrectCDACEvents(cvdacResult, resamplingFactor);

            cvdacResult.SampleRateHz = ImpedanceSampleRateMilliHz/MilliFactor;
        }

        /// <summary>
        /// Corrects the CDAC events.
        /// </summary>
        /// <param name="cvdacResult">The CVDAC result.</param>
        /// <param name="resamplingFactor">The resampling factor.</param>
        private void CorrectCDACEvents(ICVDACResultEntity cvdacResult, double resamplingFactor)
        {
            var intervalStart = int.MaxValue;
            var intervalDelta = 0;

            ICPRSamplePointsEntity oldCPRSamplePoints = cvdacResult.CPRSamplePoints;

            // The copy keeps every other flag but clears the event types. The events are then
            // placed again at their shifted positions.
            CPRSamplePointFlags[] newCprSamplePoints = oldCPRSamplePoints
                .Select(f => f.GetCopyWithChangedCType(CPREventCType.NoEvent).GetCopyWithChangedVType(CPREventVType.NoEvent))
                .ToArray();

            // Going downward lets one delta lookup be reused while the scaled index stays at or
            // above the start of the current interval. int.MaxValue forces the first lookup.
            for (int index = oldCPRSamplePoints.Count - 1; index >= 0; index--)
            {
                if (oldCPRSamplePoints[index].ExtractEventCType() != CPREventCType.NoEvent ||
                    oldCPRSamplePoints[index].ExtractEventVType() != CPREventVType.NoEvent)
                {
                    // there is a new event at this sample point
                    var newIndex = (int) Math.Round(index*resamplingFactor);

                    if (newIndex < intervalStart)
                    {
                        intervalDelta = GetLastPDOIntervalDelta(newIndex, out intervalStart);
                    }

                    newIndex += intervalDelta;

                    // A positive delta can push an event past the old length, so the array grows
                    // to hold it.
                    if (newIndex >= newCprSamplePoints.Length)
                    {
                        Array.Resize(ref newCprSamplePoints, newIndex + 1);
                    }

                    // merge calc flags
                    newCprSamplePoints[newIndex] = CPRSamplePointFlagsHelper.Merge(newCprSamplePoints[newIndex], oldCPRSamplePoints[index]);
                }
            }

            cvdacResult.CPRSamplePoints.Load(newCprSamplePoints);
        }

        /// <summary>
        /// Determines whether the specified device model is supported.
        /// XT, LP15 and LP12
        /// </summary>
        /// <param name="deviceModel">The device model.</param>
        /// <returns>
        ///   <c>true</c> if the passed Device is supported.
        /// </returns>
        private static bool IsSupportedDevice(DeviceModel deviceModel)
        {
            return deviceModel == DeviceModel.AED3 ||
                   deviceModel == DeviceModel.LP12 ||
                   deviceModel == DeviceModel.LP15;
        }

        /// <summary>
        /// If case is already corrected or impedance correction is disabled then no correction are made
        /// </summary>
        /// <param name="deviceEpisode">The device episode.</param>
        /// <returns>true if the PDO needs to be corrected.</returns>
        private bool IsPDONeedsCorrection(IDeviceEpisodeReference deviceEpisode)
        {
            // The configuration is read on each call, so a changed setting applies to the next
            // report.
            var lp15SwVersionWithCorrectImpedance = GetLP15SwVersionWithCorrectImpedance();

            var correctionStatus = true;

            if (deviceEpisode.Value.Device().ModelType.GetDeviceModelFromString() == DeviceModel.LP15)
            {
                if (lp15SwVersionWithCorrectImpedance != LP15VersionUnknown)
                {
                    int revision = ExtractVersionFromSoftwareRevisionString(
                        deviceEpisode.Value.Device().SoftwareRevision);

                    // An LP15 whose revision is at or above the configured value recorded
                    // impedance correctly and is left as is.
                    if (revision >= lp15SwVersionWithCorrectImpedance)
                    {
                        correctionStatus = false;
                    }
                }
            }

            // -3 turns the correction off for every supported model, not only the LP15.
            if (lp15SwVersionWithCorrectImpedance == LP15VersionDisableForAllDevices)
            {
                correctionStatus = false;
            }

            if (correctionStatus)
            {
                if (ConverterInfo.IsPDOAlreadyCorrected(deviceEpisode.Value, NewLP12ToDevObjVersion, "/IMPR"))
                {
                    correctionStatus = false;
                }
            }

            return correctionStatus;
        }

        /// <summary>
        /// Extract numeric pdo version from device fw string.
        /// Example: "V25.1.036" > 36
        /// </summary>
        /// <param name="revision"> </param>
        /// <returns> </returns>
        /// <exception cref="ArgumentException"><c>ArgumentException</c>.</exception>
        private static int ExtractVersionFromSoftwareRevisionString(string revision)
        {
            var length = revision.Length;

            if (length < 3)
            {
                throw new ArgumentException(NonLocalizableStrings.SoftwareRevisionStringIsNotCorrect);
            }

            // Only the last three characters are parsed, and int.Parse throws on non-digits.
            // Example: "V25.1.036" gives 36.
            int pdoSoftwareRevisionNumber = int.Parse(revision.Substring(revision.Length - 3));

            if (pdoSoftwareRevisionNumber < 0)
            {
                throw new ArgumentException(NonLocalizableStrings.ParsingSoftwareRevisionStringError);
            }

            return pdoSoftwareRevisionNumber;
        }

        /// <summary>
        /// Gets the LP15 software version with correct impedance from the product configuration.
        /// -1: unknown, -3: correction disabled for all devices.
        /// </summary>
        /// <returns> </returns>
        private int GetLP15SwVersionWithCorrectImpedance()
        {
            return this._productConfiguration.FeatureSpecificSettings.ImportingSettings.ImpedanceCorrection;
        }

        /// <summary>
        /// Computes the time from sample number.
        /// </summary>
        /// <param name="powerOn">The power on.</param>
        /// <param name="sampleNumber">The sample number.</param>
        /// <param name="sampleRate">The sample rate.</param>
        /// <returns>The computed time.</returns>
        private static DateTime ComputeTimeFromSampleNumber(DateTime powerOn, int sampleNumber,
                                                            int sampleRate)
        {
            // Example: sample 61038 at 61038 mHz is 61038 / 61.038 = 1000 seconds after power on.
            double timeSinceSampleStart = sampleNumber/(sampleRate/MilliFactor);
            return powerOn.AddSeconds(timeSinceSampleStart);
        }

        /// <summary>
        /// Clears the LastPDO intervals.
        /// </summary>
        private void ClearLastPDOIntervals()
        {
            _dicLastPDOIntervals.Clear();
        }

        /// <summary>
        /// Adds the range of LastPDO intervals.
        /// </summary>
        /// <param name="oldStartSample">The old start sample.</param>
        /// <param name="newStartSample">The new start sample.</param>
        /// <exception cref="ArgumentException"><c>ArgumentException</c></exception>
        private void AddLastPDOInterval(int oldStartSample, int newStartSample)
        {
            var delta = newStartSample - oldStartSample;

            // Dictionary.Add throws ArgumentException if two segments share the same old start
            // sample.
            _dicLastPDOIntervals.Add(oldStartSample, delta);
        }

        /// <summary>
        /// Gets the LastPDO interval delta for a given sample.
        /// </summary>
        /// <param name="sample">The sample.</param>
        /// <param name="intervalStart">The start of of the inteval.</param>
        /// <returns>The LastPDO delta.</returns>
        private int GetLastPDOIntervalDelta(int sample, out int intervalStart)
        {
            int smallestIntervalStart = 0; // it has to be smaller than the recording start
            int intervalDelta = 0;
            intervalStart = 0;

            foreach (var lastPDOInterval in _dicLastPDOIntervals)
            {
                // This picks the largest old start at or below the sample. Example: with keys 1
                // and 1001, sample 700 takes key 1's delta. With no match, the delta and the start
                // are both 0.
                if (lastPDOInterval.Key <= sample &&
                    lastPDOInterval.Key >= smallestIntervalStart)
                {
                    smallestIntervalStart = lastPDOInterval.Key;
                    intervalDelta = lastPDOInterval.Value;
                    intervalStart = smallestIntervalStart;
                }
            }

            return intervalDelta;
        }

        /// <summary>
        /// Resets the cache.
        /// </summary>
        private void ResetCache()
        {
            ClearLastPDOIntervals();
            _lastPDOSampleRateMilliHz = 0;
        }
    }
}
