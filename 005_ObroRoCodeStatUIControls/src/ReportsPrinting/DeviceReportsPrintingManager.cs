/*
 * Sorts a case's printable device reports into buckets, driven by the settings holder, and hands
 * each one, with the fixed print mode, to caller-supplied signal setter delegates on a given WPF
 * dispatcher. ProcessDeviceReports walks every report of every device patient record and fills two
 * dictionaries, one keyed by printed report type and one by CPR view type. It then publishes a
 * preview count once, fires the case summary and event log reports, then the device and CPR view
 * buckets, and finally resets the count. ProcessDeviceReport does the same for a single report
 * without resetting. The count and its "already set" flag are state shared across calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using ObroRo.CodeStat.Reports.Enumerations;
using ObroRo.CodeStat.UI.Controls.ReportsPrinting.Abstract;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.ReportData;
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.CodeStat.UI.Controls.ReportsPrinting {

    /// <summary>
    /// Report printing manager class
    /// </summary>
    public class DeviceReportsPrintingManager {

        #region Private fields
        /// <summary>
        /// Consulted for every selection and every rendering parameter; the constructor only
        /// accepts a non-null holder.
        /// </summary>
        private readonly IPrintCaseReportSettingsHolder _caseCaseReportsSettingsHolder;
        /// <summary>
        /// Passed unchanged to every signal setter call; the constructor rejects PrintMode.Unknown.
        /// </summary>
        private readonly PrintMode _printMode;
        /// <summary>
        /// These setters are stored without null checks, so a null one fails only when a report of
        /// its kind is dispatched.
        /// </summary>
        private readonly Action<ICaseReportData, PrintMode> _caseReportSignalSetter;
        private readonly Action<IDeviceReportData, PrintMode> _deviceReportSignalSetter;
        private readonly Action<ICPRViewReportData, PrintMode> _cprReportSignalSetter;
        /// <summary>
        /// Receives the preview count once per counting cycle, called through the dispatcher.
        /// </summary>
        private readonly Action<int> _setNumberOfReportsToPreviewSetter;

        /// <summary>
        /// Running total: the private SetNumberOfReportsToPreview adds to it, the public overload
        /// overwrites it, and ResetNumberOfReportsToPreview zeroes it.
        /// </summary>
        private int _numberOfReportsToPreview;
        /// <summary>
        /// Once true, further counting is skipped until ResetNumberOfReportsToPreview clears it,
        /// and only ProcessDeviceReports calls that reset.
        /// </summary>
        private bool _isNumberOfReportsToPreviewSet;
        #endregion

        #region Public methods

        /// <summary>
        /// Only the settings holder and print mode are validated here; the delegates are taken as
        /// given.
        /// </summary>
        public DeviceReportsPrintingManager(
            IPrintCaseReportSettingsHolder caseCaseReportsSettingsHolder,
            PrintMode printMode,
            Action<ICaseReportData, PrintMode> caseReportSignalSetter,
            Action<IDeviceReportData, PrintMode> deviceReportSignalSetter,
            Action<ICPRViewReportData, PrintMode> cprReportSignalSetter,
            Action<int> setNumberOfReportsToPreviewSetter) {

            if (caseCaseReportsSettingsHolder == null) {
                throw new ArgumentNullException("caseCaseReportsSettingsHolder");
            }
            if (printMode == PrintMode.Unknown) {
                throw new ArgumentException("caseReportsSettings");
            }
            this._caseCaseReportsSettingsHolder = caseCaseReportsSettingsHolder;
            this._printMode = printMode;
            this._caseReportSignalSetter = caseReportSignalSetter;
            this._deviceReportSignalSetter = deviceReportSignalSetter;
            this._cprReportSignalSetter = cprReportSignalSetter;
            this._setNumberOfReportsToPreviewSetter = setNumberOfReportsToPreviewSetter;
        }
        /// <summary>
        /// Get device reports, based on requested reports
        /// </summary>
        /// <param name="caseEntity">Case Entity</param>
        /// <returns>Number of reports (for print-preview)</returns>
        public int ProcessDeviceReports(Dispatcher currentDispatcher, ICaseEntity caseEntity) {
            // Each setting below is checked on its own, so one report entity can land in several
            // buckets.
            var reportsForPrint = new Dictionary<LNPrintedReportType, IList<IReportEntity>>();
            var cprViewReportsForPrint = new Dictionary<CPRReportType, IList<IReportEntity>>();

            // This query is lazy and is enumerated again at each continuous summary check below,
            // re-walking all records each time.
            var reportEntities = caseEntity.DevicePatientRecords.SelectMany(dpr => dpr.Reports);
            foreach (var rptEntity in reportEntities) {
                // Non-printable types skip every step below, including the CPR view step.
                if (rptEntity.Type.IsPrintable()) {
                    if (this._caseCaseReportsSettingsHolder.IsContinuousECGSelected) {
                        Func<IReportEntity, bool> predicate = null;
                        IReportEntity currReptEntity = rptEntity;
                        bool bIsCombinableRealTimeReport = false;
                        // here we check if CombinableReal time is selected and coverts the report type and entity as required
                        if (currReptEntity.ContainsLongGaps()) {
                            currReptEntity = rptEntity.GetOriginReport();
                            bIsCombinableRealTimeReport = true;
                        }
                        // Origins of combined reports are left out unless they were reached
                        // through a long-gap report.
                        if ((!currReptEntity.IsOriginOfCombinedReport()) || bIsCombinableRealTimeReport) {
                            if (currReptEntity.Type.IsContinuousCompleteReport()) {
                                // When summaries are selected, complete continuous reports go into
                                // LN_CONTSUMMARY_REPORTS too, so both kinds share one bucket.
                                LNPrintedReportType lnDeviceReportType = this._caseCaseReportsSettingsHolder.IsContinuousSummaryReportSelected ? LNPrintedReportType.LN_CONTSUMMARY_REPORTS : LNPrintedReportType.LN_CONTINUOUS_REPORTS;
                                AddReportEntityToCollection(lnDeviceReportType, currReptEntity, reportsForPrint);
                            }
                        }
                        if (this._caseCaseReportsSettingsHolder.IsContinuousSummaryReportSelected) {
                            if (currReptEntity.Type.IsContinuousSummaryReport()) {
                                // Stays false for summary types other than
                                // REPORT_TYPE_CONTINUOUS_SUMMARY, so those are never added
                                // here.
                                Boolean rptsConsOnly = false;
                                // if report is contSummary, check if cont rpt exists in each DPR
                                if (currReptEntity.Type == ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY) {
                                    if (predicate == null) {
                                        // Matches reports by the DPRId of the current report's
                                        // parent record, so only that record's reports are
                                        // counted.
                                        predicate = it => (it.ParentDevicePatientRecord.DPRId ==  currReptEntity.ParentDevicePatientRecord.DPRId);
                                    }
                                    var reptsInCurrentDPR = reportEntities.Where(predicate);

                                    var numContRpts = reptsInCurrentDPR.Where(it => it.Type.IsContinuousCompleteReport()).Count();
                                    // A summary is added only if its record has no complete
                                    // continuous report: a record with one complete and one
                                    // summary gives numContRpts = 1 and the summary is dropped; a
                                    // record with only the summary gives 0 and it is added.
                                    rptsConsOnly = (numContRpts == 0);
                                }
                                if (rptsConsOnly) {
                                    AddReportEntityToCollection(LNPrintedReportType.LN_CONTSUMMARY_REPORTS, currReptEntity, reportsForPrint);
                                }
                            }
                        }
                    }
                    if (this._caseCaseReportsSettingsHolder.IsTrendSummaryReportSelected) {
                        // Fix for device report index error. 
                        if (rptEntity.Type == ReportType.REPORT_TYPE_TREND_SUMMARY) {
                            // The trend summary bucket key comes from ToLNPrintedReportType, not
                            // from a fixed constant.
                            AddReportEntityToCollection(rptEntity.Type.ToLNPrintedReportType(), rptEntity, reportsForPrint);
                        }
                    }
                    if (this._caseCaseReportsSettingsHolder.IsTestLogReportReportSelected) {
                        // The report qualifies if its own type is a test log or if its device has
                        // at least one device log entry.
                        var haveTestLog = rptEntity.Type.IsTestLogReport();
                        if (!haveTestLog) {
                            // The device episode reference is disposable and is released as soon
                            // as the log count has been read.
                            using (var deviceEpisodeReference = rptEntity.CreateDeviceEpisodeReference()) {
                                haveTestLog = !deviceEpisodeReference.Value.Device().DeviceLogs().Count.Equals(0);
                            }
                        }

                        if (haveTestLog) {
                            // Every printable report from a device with logs is added, so this
                            // bucket can hold several reports of the same device.
                            AddReportEntityToCollection(LNPrintedReportType.LN_TESTLOG_REPORTS, rptEntity, reportsForPrint);
                        }
                    }
                    if (this._caseCaseReportsSettingsHolder.IsTwelveLeadSelected) {
                        if (rptEntity.Type == ReportType.REPORT_TYPE_TWELVE_LEAD) {
                            AddReportEntityToCollection(LNPrintedReportType.LN_TWELVELEAD_REPORTS, rptEntity, reportsForPrint);
                        }
                    }
                    // Handle separately, where IReportEntity and CPRReportType are mapped
                    if (rptEntity.Type == ReportType.REPORT_TYPE_TREND_SUMMARY || rptEntity.Type == ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY || rptEntity.Type == ReportType.REPORT_TYPE_TRUE_CPR) {
                        if (rptEntity.HasCPRReport == false) {
                            // This continue also skips the true CPR and code summary checks below
                            // for this report, not only the CPR view step.
                            continue;
                        }

                        var cprReportTypeValues = Enum.GetValues(typeof(CPRReportType));

                        // Every CPRReportType value is tried, and the report is added once for
                        // each selected one.
                        foreach (CPRReportType cprReportTypeValue in cprReportTypeValues) {
                            if (this._caseCaseReportsSettingsHolder.IsCprReportSelected(cprReportTypeValue)) {
                                AddReportEntityToCollection(cprReportTypeValue, rptEntity, cprViewReportsForPrint);
                            }
                        }
                    }
                    if (this._caseCaseReportsSettingsHolder.IsTrueCPRReportSelected) {
                        if (rptEntity.Type == ReportType.REPORT_TYPE_TRUE_CPR) {
                            // A true CPR report goes either to the continuous true CPR bucket or
                            // to the compression summary bucket, depending on the setting.
                            LNPrintedReportType reportType = this._caseCaseReportsSettingsHolder.PrintTrueCPRReportAsContinuous ? LNPrintedReportType.LNPrintedReport_TrueCpr_Continuous : LNPrintedReportType.LN_COMPRESSIONSUMMARY_REPORTS;
                            AddReportEntityToCollection(reportType, rptEntity, reportsForPrint);
                        }
                    }
                    if (this._caseCaseReportsSettingsHolder.IsCodeSummaryReportSelected) {
                        if (rptEntity.Type.IsStaticReport()) {
                            AddReportEntityToCollection(rptEntity.Type.ToLNPrintedReportType(), rptEntity, reportsForPrint);
                        }
                    }
                }
              }

            // The count is published before anything is dispatched; if the flag is already set,
            // these buckets are not counted at all.
            SetNumberOfReportsToPreview(currentDispatcher, reportsForPrint, cprViewReportsForPrint);

            if (this._caseCaseReportsSettingsHolder.IsCaseReportReportSelected) {
                // Case-level reports are built from the case entity and are dispatched before any
                // device report.
                PrintPreviewCaseReport(currentDispatcher, () => this._caseReportSignalSetter(new CaseSummaryReportData(caseEntity), this._printMode));
            }

            if (this._caseCaseReportsSettingsHolder.IsEventLogReportReportSelected) {
                PrintPreviewCaseReport(currentDispatcher, () => this._caseReportSignalSetter(
                    new EventLogReportData(caseEntity, this._caseCaseReportsSettingsHolder.EventLogTimeZero),
                    this._printMode));
            }

            foreach (var lnDeviceReportPrintIds in reportsForPrint.Keys) {
                // Each entity in a bucket gets its own synchronous dispatcher call, built by the
                // instance overload.
                this.PrintPreviewDeviceReports(currentDispatcher, lnDeviceReportPrintIds, reportsForPrint[lnDeviceReportPrintIds]);
            }

            PrintPreviewCPRViewReports(currentDispatcher, cprViewReportsForPrint);

            // The count is copied before the reset so it can be returned; if it was set earlier
            // without a reset, this is the earlier value and not this call's buckets.
            var numberOfReportsToPreview = this._numberOfReportsToPreview;
            ResetNumberOfReportsToPreview();
            return numberOfReportsToPreview;
        }

        /// <summary>
        /// Adds one for the case report, one for the event log, and one per bucket entry to the
        /// current value; for example, case report selected, event log not, two continuous entries
        /// and one CPR view entry give 1 + 2 + 1 = 4 on top of a zero start.
        /// </summary>
        private void SetNumberOfReportsToPreview(Dispatcher currentDispatcher,
            Dictionary<LNPrintedReportType, IList<IReportEntity>> deviceReportsToPrint, Dictionary<CPRReportType, IList<IReportEntity>> cprViewReportsForPrint) {
            if (this._isNumberOfReportsToPreviewSet) {
                return;
            }

            if (this._caseCaseReportsSettingsHolder.IsCaseReportReportSelected) {
                this._numberOfReportsToPreview++;
            }

            if (this._caseCaseReportsSettingsHolder.IsEventLogReportReportSelected) {
                this._numberOfReportsToPreview++;
            }

            // Entries are counted with duplicates, so a report added twice under a key counts
            // twice.
            this._numberOfReportsToPreview += deviceReportsToPrint.Keys.Sum(reportType => deviceReportsToPrint[reportType].Count);
            this._numberOfReportsToPreview += cprViewReportsForPrint.Keys.Sum(reportType => cprViewReportsForPrint[reportType].Count);

            // Invoke is synchronous, so the setter has received the count on the dispatcher thread
            // before any report is sent.
            currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() => {
                this._setNumberOfReportsToPreviewSetter(this._numberOfReportsToPreview);
            }));

            this._isNumberOfReportsToPreviewSet = true;
        }

        /// <summary>
        /// Overwrites the count but leaves the flag alone, so a later counting pass that is not
        /// skipped adds to this value.
        /// </summary>
        public void SetNumberOfReportsToPreview(int numberOfReportsToPreview) {
            this._numberOfReportsToPreview = numberOfReportsToPreview;
        }

        private void ResetNumberOfReportsToPreview() {
            this._numberOfReportsToPreview = default(int);
            this._isNumberOfReportsToPreviewSet = false;
        }

        /// <summary>
        /// processes device report
        /// </summary>
        /// <param name="currentDispatcher"></param>
        /// <param name="deviceReportType"></param>
        /// <param name="reportEntity"></param>
        public void ProcessDeviceReport(Dispatcher currentDispatcher, LNPrintedReportType deviceReportType, IReportEntity reportEntity) {
            // CPR summary types are spread over every selected CPR view type; every other type is
            // printed directly under the given type.
            switch (deviceReportType) {
                case LNPrintedReportType.LN_COMPRESSIONSUMMARY_REPORTS:
                case LNPrintedReportType.LN_CPRTIMESUMMARY_REPORTS:
                case LNPrintedReportType.LN_CPRSUMMARY_REPORTS:
                    var cprViewReportsForPrint = new Dictionary<CPRReportType, IList<IReportEntity>>();

                    var cprReportTypeValues = Enum.GetValues(typeof(CPRReportType));

                    foreach (CPRReportType cprReportTypeValue in cprReportTypeValues) {
                        if (this._caseCaseReportsSettingsHolder.IsCprReportSelected(cprReportTypeValue)) {
                            AddReportEntityToCollection(cprReportTypeValue, reportEntity, cprViewReportsForPrint);
                        }
                    }

                    // Counting with empty dictionaries adds only the case report and event log
                    // selections, so the single report itself is not counted; without a reset, the
                    // flag stays set after this call.
                    this.SetNumberOfReportsToPreview(currentDispatcher, new Dictionary<LNPrintedReportType, IList<IReportEntity>>(), new Dictionary<CPRReportType, IList<IReportEntity>>());
                    PrintPreviewCPRViewReports(currentDispatcher, cprViewReportsForPrint);
                    break;
                default:
                    this.SetNumberOfReportsToPreview(currentDispatcher, new Dictionary<LNPrintedReportType, IList<IReportEntity>>(), new Dictionary<CPRReportType, IList<IReportEntity>>());
                    // The single entity is wrapped in an array so it can use the bucket printing
                    // path.
                    this.PrintPreviewDeviceReports(currentDispatcher, deviceReportType, new[] { reportEntity });
                    break;
            }
        }

        private void PrintPreviewDeviceReports(Dispatcher currentDispatcher, LNPrintedReportType reportType, IEnumerable<IReportEntity> reportEntities) {
            // Builds one report data object per entity, with a factory chosen by printed type,
            // then passes it to the device setter with the print mode.
            Action<LNPrintedReportType, IReportEntity> printReportAction = (lnDeviceReportType, reportEntity) => {
                IDeviceReportData reportData;

                if (lnDeviceReportType == LNPrintedReportType.LN_TWELVELEAD_REPORTS) {
                    reportData = DeviceReportData.CreateTwelveleadDeviceReportData(
                        reportEntity,
                        this._caseCaseReportsSettingsHolder.TwelveLeadSweepSpeed,
                        this._caseCaseReportsSettingsHolder.TwelveLeadType,
                        this._caseCaseReportsSettingsHolder.TwelveLeadFormat);
                } else if (lnDeviceReportType == LNPrintedReportType.LN_CONTINUOUS_REPORTS || lnDeviceReportType == LNPrintedReportType.LN_CONTSUMMARY_REPORTS) {
                    // reportType and lnDeviceReportType hold the same value here, because the
                    // static overload passes its type through unchanged.
                    reportData = DeviceReportData.CreateContinuousDeviceReportData(
                        reportType, 
                        reportEntity,
                        this._caseCaseReportsSettingsHolder.IsContinuousWithCVEventsSelected,
                        this._caseCaseReportsSettingsHolder.SelectedContinuousRegions,
                        this._caseCaseReportsSettingsHolder.ContinuousSweepSpeed,
                        this._caseCaseReportsSettingsHolder.ContinuousEcgFilterId,
                        this._caseCaseReportsSettingsHolder.ContinuousEcgFilterName,
                        this._caseCaseReportsSettingsHolder.ContinuousImpedanceViewMode,
                        this._caseCaseReportsSettingsHolder.ScaleInfos);
                } else if (lnDeviceReportType == LNPrintedReportType.LNPrintedReport_TrueCpr_Continuous) {
                    reportData = DeviceReportData.CreateTrueCPRDeviceReportData(
                        lnDeviceReportType, 
                        reportEntity,
                        this._caseCaseReportsSettingsHolder.SelectedTrueCPRChannels, 
                        this._caseCaseReportsSettingsHolder.ContinuousSweepSpeed, 
                        this._caseCaseReportsSettingsHolder.TrueCPRViewer);
                } else {
                    // Any other printed type gets plain report data with defaults: no CV events,
                    // no regions or filters, and the waveform impedance view.
                    reportData = new DeviceReportData(lnDeviceReportType, reportEntity, false, null, null, 0, null, null, ImpedanceView.ImpedanceView_Waveform, null, 0, 0, null);
                }

                this._deviceReportSignalSetter(reportData, this._printMode);
            };

            PrintPreviewDeviceReports(currentDispatcher, reportType, reportEntities, printReportAction);
        }

        #endregion

        #region Private methods

        private static void PrintPreviewDeviceReports(Dispatcher currentDispatcher, LNPrintedReportType deviceReportType, IEnumerable<IReportEntity> reportEntities, Action<LNPrintedReportType, IReportEntity> printPreviewAction) {
            // The entities are copied with ToList, then each is dispatched with its own
            // synchronous Invoke, so the calling thread waits for every report in turn.
            reportEntities.ToList().ForEach(reportEntity => {
                currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() => {
                    printPreviewAction(deviceReportType, reportEntity);
                }));
            });
        }

        private static void PrintPreviewDeviceReports(Dispatcher currentDispatcher, IEnumerable<IReportEntity> reportEntities, Action<IReportEntity> printPreviewAction) {
            reportEntities.ToList().ForEach(reportEntity => {
                currentDispatcher.Invoke(DispatcherPriority.Normal, new Action(() => {
                    printPreviewAction(reportEntity);
                }));
            });
        }

        private static void PrintPreviewCaseReport(Dispatcher currentDispatcher, Action printPreviewAction) {
            // Runs the whole case report action synchronously on the dispatcher thread.
            currentDispatcher.Invoke(DispatcherPriority.Normal, printPreviewAction);
        }

        private void PrintPreviewCPRViewReports(Dispatcher currentDispatcher, IDictionary<CPRReportType, IList<IReportEntity>> cprViewReportsToPrint) {
            foreach (CPRReportType cprReportType in cprViewReportsToPrint.Keys) {
                var reportEntities = cprViewReportsToPrint[cprReportType];

                // The TrueCPR view type goes through the device report path as a compression
                // summary instead of building CPRViewReportData.
                if (cprReportType == CPRReportType.TrueCPR) {
                    this.PrintPreviewDeviceReports(currentDispatcher, LNPrintedReportType.LN_COMPRESSIONSUMMARY_REPORTS, reportEntities);
                    continue;
                }

                // The lambda runs synchronously inside this iteration, so it sees this iteration's
                // cprReportType and its per-type patient-info and dials flags.
                PrintPreviewDeviceReports(currentDispatcher, reportEntities, reportEntity => {
                    this._cprReportSignalSetter(new CPRViewReportData(
                        reportEntity, 
                        cprReportType, 
                        this._caseCaseReportsSettingsHolder.IsSuppressPatientInfo(cprReportType), 
                        this._caseCaseReportsSettingsHolder.IsCPRDialsShown(cprReportType)), 
                        this._printMode);
                });
            }
        }

        private static void AddReportEntityToCollection<TReportType>(
            TReportType reportType,
            IReportEntity reportEntity,
            IDictionary<TReportType, IList<IReportEntity>> reportsDictionary) {

            // A list is created the first time a key is used; entities are appended without
            // checking for duplicates.
            if (!reportsDictionary.ContainsKey(reportType)) {
                reportsDictionary.Add(reportType, new List<IReportEntity>());
            }

            AddReportEntityToCollection(reportEntity, reportsDictionary[reportType]);
        }

        private static void AddReportEntityToCollection<T>(T reportEntity, IList<T> reportEntities) {
            reportEntities.Add(reportEntity);
        }

        #endregion

    }
}
