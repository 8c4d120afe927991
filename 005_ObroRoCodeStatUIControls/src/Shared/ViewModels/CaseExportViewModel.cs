/*
 * Lists export presets and provides two commands: one exports the current cases with a chosen
 * preset, the other opens export setup. Presets are read only when the exporters feature is
 * enabled. They are read once at construction and again each time the setup signal is reset, so
 * changes made during setup show up in the list. Exporting builds an ExportCasesOperationViewModel
 * from whichever case getter the constructor received, then starts it. Both commands are disabled
 * while a blocking popup is shown or an async task is running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ComHelpers;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.LifeNetExporters;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.Shared.ViewModels
{
    /// <summary>
    /// View model for the case view exports. This view model is used to export one case at a time.
    /// To perform a bulk export of many cases at a time, use the ExportCasesOperationViewModel class.
    /// </summary>
    public class CaseExportViewModel : ChildAsyncViewModel
    {
        /// <summary>
        /// Read once in the constructor, so a later feature change does not affect this instance.
        /// </summary>
        readonly bool _isExportEnabled;
        /// <summary>
        /// Called on every CanExecute check, so the export command follows the live case count.
        /// </summary>
        readonly Func<int> _caseCountGetter;
        /// <summary>
        /// Exactly one of this field and _casesGetter is set, depending on which public constructor
        /// was used; ExportSelectedCases relies on that.
        /// </summary>
        readonly Func<ICaseSummaryEntity[]> _casesSummaryGetter;
        readonly Func<ICaseEntity[]> _casesGetter;

        /// <summary>
        /// One shared empty list, handed out whenever exporters are disabled and never added to
        /// here.
        /// </summary>
        static readonly List<EnumLocalizer<IExporterPresetSettings>> EmptyExportPresetList = new List<EnumLocalizer<IExporterPresetSettings>>();

        /// <summary>
        /// Set while export setup is open; CanLaunchExportSetup refuses another launch until the
        /// signal is reset.
        /// </summary>
        readonly Signal _launchExportSetupSignal;

        DelegateCommand _launchExportSetupCommand;
        DelegateCommand<IExporterPresetSettings> _exportSelectedCasesCommand;

        List<EnumLocalizer<IExporterPresetSettings>> _exportPresets;

        /// <summary>
        /// Private so that every instance goes through a public constructor that also supplies
        /// exactly one case getter.
        /// </summary>
        CaseExportViewModel(IRootContext rootContext, Func<int> caseCountGetter)
            : base(rootContext)
        {
            if (caseCountGetter == null)
                throw new ArgumentNullException("caseCountGetter");

            _isExportEnabled = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.FeatureInfo.FeatureKeyInfo.IsEnabled(global::Common.FeatureKey.Abstract.TraitTypeEnum.Exporters);

            _caseCountGetter = caseCountGetter;
            _launchExportSetupSignal = new Signal();
            _launchExportSetupSignal.SignalReset += LaunchExportSetupSignal_OnSignalReset;

            // Fills ExportPresets at construction, so AreExportPresetsEmpty never reads a null
            // list.
            ReloadExportPresets();
        }

        public CaseExportViewModel(IRootContext rootContext, Func<int> caseCountGetter, Func<ICaseSummaryEntity[]> casesSummaryGetter)
            : this(rootContext, caseCountGetter)
        {
            if (casesSummaryGetter == null)
                throw new ArgumentNullException("casesSummaryGetter");

            _casesSummaryGetter = casesSummaryGetter;
        }

        public CaseExportViewModel(IRootContext rootContext, Func<int> caseCountGetter, Func<ICaseEntity[]> casesGetter)
            : this(rootContext, caseCountGetter)
        {
            if (casesGetter == null)
                throw new ArgumentNullException("casesGetter");

            _casesGetter = casesGetter;
        }

        /// <summary>
        /// Detaching the handler stops the signal from calling ReloadExportPresets on a disposed
        /// view model; the finally block runs base disposal even if detaching throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (IsDisposed)
                return;

            try
            {
                if (disposing)
                {
                    _launchExportSetupSignal.SignalReset -= LaunchExportSetupSignal_OnSignalReset;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// The guard repeats the command's CanExecute check, so a direct call in a disallowed state
        /// throws instead of opening setup.
        /// </summary>
        void LaunchExportSetup()
        {
            if (!CanLaunchExportSetup())
                throw new InvalidOperationException();

            _launchExportSetupSignal.Set();
        }

        /// <summary>
        /// Reloads when setup ends, so presets added, removed or renamed there appear in the list.
        /// </summary>
        void LaunchExportSetupSignal_OnSignalReset(object sender, EventArgs e)
        {
            ReloadExportPresets();
        }

        void ReloadExportPresets()
        {
            if (!_isExportEnabled)
            {
                ExportPresets = EmptyExportPresetList;
                return;
            }

            // Each preset is paired with its Name as display text, and the whole list is rebuilt
            // and replaced rather than updated in place.
            ExporterPresetsSettings exporterPresets = new ExporterPresetsSettingsClass();
            ExportPresets = exporterPresets.Cast<IExporterPresetSettings>().Select(ps => new EnumLocalizer<IExporterPresetSettings>(ps, ps.Name)).ToList();
        }

        void ExportSelectedCases(IExporterPresetSettings presetSettings)
        {
            if (!CanExportSelectedCases(presetSettings))
                throw new InvalidOperationException();

            // Full entities are passed as they are; summaries are handed over so the operation can
            // load each case itself.
            ExportCasesOperationViewModel exportCasesOperation = _casesGetter != null
                                                                     ? new ExportCasesOperationViewModel(RootContext, presetSettings, _casesGetter.Invoke())
                                                                     : new ExportCasesOperationViewModel(RootContext, presetSettings, _casesSummaryGetter.Invoke());

            // The operation is started here and is not kept by this view model.
            exportCasesOperation.StartOperation();
        }

        /// <summary>
        /// Gets the command to launch the export setup wizard.
        /// </summary>
        public ICommand LaunchExportSetupCommand
        {
            get
            {
                // Built on first use and cached; HandleExceptions wraps the call so errors from
                // LaunchExportSetup go through the shared handler.
                return _launchExportSetupCommand ?? (_launchExportSetupCommand = new DelegateCommand(() => HandleExceptions(LaunchExportSetup), CanLaunchExportSetup));
            }
        }

        bool CanLaunchExportSetup()
        {
            // Command is only executable when the feature is enabled, there is no blocking popup and no async tasks,
            // and the export setup wizard is not already open.
            return _isExportEnabled && !RootContext.HasBlockingPopup && !AsyncTaskManager.HasRunningTasks && !_launchExportSetupSignal.IsSet;
        }

        /// <summary>
        /// Gets the command to export all selected presets.
        /// </summary>
        public ICommand ExportSelectedCasesCommand
        {
            get
            {
                return _exportSelectedCasesCommand ?? (_exportSelectedCasesCommand = new DelegateCommand<IExporterPresetSettings>(preset => HandleExceptions(() => ExportSelectedCases(preset)), CanExportSelectedCases));
            }
        }

        bool CanExportSelectedCases(IExporterPresetSettings presetSettings)
        {
            // The chosen preset is not checked. Only the feature flag, the UI state and a count
            // above zero matter, so a getter returning 0 disables export.
            return _isExportEnabled && !RootContext.HasBlockingPopup && !AsyncTaskManager.HasRunningTasks && _caseCountGetter.Invoke() > 0;
        }

        public Signal LaunchExportSetupSignal
        {
            get
            {
                return _launchExportSetupSignal;
            }
        }

        public List<EnumLocalizer<IExporterPresetSettings>> ExportPresets
        {
            get
            {
                return _exportPresets;
            }
            private set
            {
                ChangeRefProperty("ExportPresets", ref _exportPresets, value);
            }
        }

        /// <summary>
        /// Relies on ExportPresets never being null, which the constructor ensures.
        /// </summary>
        [DependsOnProperty("ExportPresets")]
        public bool AreExportPresetsEmpty
        {
            get
            {
                return ExportPresets.Count == 0;
            }
        }
    }
}
