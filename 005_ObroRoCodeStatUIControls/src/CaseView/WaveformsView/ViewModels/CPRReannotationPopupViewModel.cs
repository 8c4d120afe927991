/*
 * Collects which CPR annotation categories of a report to redo (compressions, ventilations,
 * periods, ROSC events) and an optional CDAC sensitivity percentage, then reports the user's
 * decision through the Accepted or Canceled event. The constructor checks the report to decide
 * whether ventilations and ROSC events can be reannotated, then binds the four choices to the
 * UIPropertyBag, where each defaults to "true". Each setter refuses to switch on a category that
 * is not available. The popup does no reannotation itself: its properties hold the choices for
 * whoever handles Accepted. Once either event fires, _isFinished disables both commands.
 */
using System;
using System.Linq;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.MVVMCore;
using System.Windows.Input;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CodeStatDataModel.Entities.Enumerations;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.ViewModels
{
    public class CPRReannotationPopupViewModel : AsyncViewModel, IBlockingPopup
    {
        private readonly UIPropertyBag _uiSettings;
        private DelegateCommand _cancelCommand;
        private DelegateCommand _acceptCommand;

        private bool _reannotateCompressions;
        private bool _reannotateVentilations;
        private bool _reannotatePeriods;
        private bool _reannotateROSCEvents;

        /// <summary>
        /// Worked out once in the constructor from the report and never changed afterwards.
        /// </summary>
        private readonly bool _canReannotateVentilations;
        private readonly bool _canReannotateROSCEvents;

        private bool _adjustCdacSensitivity;

        /// <summary>
        /// Starts at 100.0 and is put back to 100.0 whenever AdjustCdacSensitivity is switched off.
        /// </summary>
        private double _cdacSensitivityPercents;

        private bool _isFinished;

        public CPRReannotationPopupViewModel(IReportEntity report, UIPropertyBag uiSettings)
            : base((AsyncTaskManager)null)
        {
            if (report == null) throw new ArgumentNullException("report");
            if (uiSettings == null) throw new ArgumentNullException("uiSettings");
            _uiSettings = uiSettings;

            _adjustCdacSensitivity = false;
            _cdacSensitivityPercents = 100.0;

            // The device episode reference is disposed right after the lookup. Ventilations can be
            // reannotated only when the report's waveforms contain lead 248.
            using (var deviceEpisode = report.CreateDeviceEpisodeReference())
            {
                IWaveform cprWaveform;
                _canReannotateVentilations = deviceEpisode.Value.Report().Waveforms().FindLead(248, out cprWaveform);
            }
            // Returns true if any bound event means ROSC, or if any bound EndROSC event comes from
            // a non-device template. For example, a lone device EndROSC event gives false, while a
            // device ROSC event gives true. Select(a => a.e).Any() only tests whether such an
            // event exists.
            _canReannotateROSCEvents = report.SelectBoundEvents().Select(e => new
                                                                               {
                                                                                   e,
                                                                                   cprMeaning = e.GetCPRMeaning()
                                                                               }).Where(a =>
                                                                               a.cprMeaning == EventCPRMeaning.ROSC ||
                                                                               (a.cprMeaning == EventCPRMeaning.ROSC ||
                                                                               a.cprMeaning == EventCPRMeaning.EndROSC) &&
                                                                               !a.e.Template.IsDeviceEvent).Select(a => a.e).Any();

            DisplayName = LocalizableCaseViewStrings.CPRReannotationPopupViewTitle;

            // Binding happens after _canReannotateVentilations and _canReannotateROSCEvents are
            // assigned; these are the values the Reannotate setters check.
            _uiSettings.Bind(this, true);
        }

        public event EventHandler Canceled;

        private void InvokeCanceled()
        {
            var handler = Canceled;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public event EventHandler Accepted;

        private void InvokeAccepted()
        {
            var handler = Accepted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public ICommand CancelCommand
        {
            // Created on first access and then reused, so every binding gets the same command
            // instance.
            get { return _cancelCommand ?? (_cancelCommand = new DelegateCommand(() => HandleExceptions(RequestCancel), CanCancel)); }
        }

        private bool CanCancel()
        {
            return !AsyncTaskManager.HasRunningTasks && !_isFinished;
        }

        /// <summary>
        /// Canceled is raised before _isFinished is set, so handlers run while the dialog still
        /// counts as unfinished.
        /// </summary>
        private void RequestCancel()
        {
            if (!CanCancel()) throw new InvalidOperationException();
            
            InvokeCanceled();
            _isFinished = true;
        }

        public ICommand AcceptCommand
        {
            get { return _acceptCommand ?? (_acceptCommand = new DelegateCommand(() => HandleExceptions(AcceptChanges), CanAcceptChanges)); }
        }

        private bool CanAcceptChanges()
        {
            // At least one category must be selected. With all four off, Accept stays disabled
            // even if the CDAC sensitivity was adjusted.
            return !AsyncTaskManager.HasRunningTasks && (ReannotateCompressions || ReannotateVentilations || ReannotatePeriods || ReannotateROSCEvents) && !_isFinished;
        }

        private void AcceptChanges()
        {
            if (!CanAcceptChanges()) throw new InvalidOperationException();
            
            InvokeAccepted();
            _isFinished = true;
        }

        public UIPropertyBag UISettings { get { return _uiSettings; } }

        [BoundWithUIPropertyBagAttribute(DefaultValue = "true")]
        public bool ReannotateCompressions
        {
            get { return _reannotateCompressions; }
            set
            {
                // Switching a category on is ignored when it is not available and the field keeps
                // its old value. Switching it off always goes through.
                if (value && !CanReannotateCompressions) return;

                ChangeValueProperty("ReannotateCompressions", ref _reannotateCompressions, value);
            }
        }
        /// <summary>
        /// Compressions are never ruled out, so this guard never blocks.
        /// </summary>
        public bool CanReannotateCompressions { get { return true; } }

        [BoundWithUIPropertyBagAttribute(DefaultValue = "true")]
        public bool ReannotateVentilations
        {
            get { return _reannotateVentilations; }
            set
            {
                // Same guard as for compressions, but it depends on the lead lookup done in the
                // constructor.
                if (value && !CanReannotateVentilations) return;

                ChangeValueProperty("ReannotateVentilations", ref _reannotateVentilations, value);
            }
        }
        public bool CanReannotateVentilations { get { return _canReannotateVentilations; } }

        [BoundWithUIPropertyBagAttribute(DefaultValue = "true")]
        public bool ReannotatePeriods
        {
            get { return _reannotatePeriods; }
            set
            {
                if (value && !CanReannotatePeriods) return;

                ChangeValueProperty("ReannotatePeriods", ref _reannotatePeriods, value);
            }
        }
        public bool CanReannotatePeriods { get { return true; } }

        [BoundWithUIPropertyBagAttribute(DefaultValue = "true")]
        public bool ReannotateROSCEvents
        {
            get { return _reannotateROSCEvents; }
            set
            {
                // Blocks switching on when the report has no ROSC events that qualify.
                if (value && !CanReannotateROSCEvents) return;

                ChangeValueProperty("ReannotateROSCEvents", ref _reannotateROSCEvents, value);
            }
        }
        public bool CanReannotateROSCEvents { get { return _canReannotateROSCEvents; } }

        public bool AdjustCdacSensitivity
        {
            get { return _adjustCdacSensitivity; }
            set
            {
                // The nested check runs only when the value really changed. Switching the option
                // off resets the percentage, so a stale value is not kept.
                if (ChangeValueProperty("AdjustCdacSensitivity", ref _adjustCdacSensitivity, value))
                {
                    if (!_adjustCdacSensitivity)
                    {
                        CdacSensitivityPercents = 100.0;
                    }
                }
            }
        }

        public double CdacSensitivityPercents
        {
            get { return _cdacSensitivityPercents; }
            set { ChangeValueProperty("CdacSensitivityPercents", ref _cdacSensitivityPercents, value); }
        }

        void IBlockingPopup.PopupActivated()
        {
        }

        /// <summary>
        /// Closing the popup counts as cancelling and raises Canceled; it returns false when the
        /// cancel command is disabled.
        /// </summary>
        public bool TryClose()
        {
            if (CanCancel())
            {
                RequestCancel();

                return true;
            }

            return false;
        }
    }
}
