namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;
    using CodeStat.Presentation.Core;
    using CodeStatDataModel.Entities.Enumerations;
    using ObroRo.Common.Presentation.Core;
    using ObroRo.Common.Presentation.MVVMCore;
    using Interop.LifenetInterfaceDefs;

    /// <summary>
    /// View model for the Sweep Speed Selection <see cref="UserControl"/>
    /// </summary>
    public class SweepSpeedSelectionViewModel : ChildAsyncViewModel
    {
        /// <summary>
        /// Smallest sweep speed value to use in the software
        /// </summary>
        private const SweepSpeed MinSweepSpeed = (SweepSpeed)250;
        /// <summary>
        /// Largest sweep speed value to use in the software
        /// </summary>
        private const SweepSpeed MaxSweepSpeed = (SweepSpeed)180000;
        /// <summary>
        /// Default sweep speed to use
        /// </summary>
        private const SweepSpeed DefaultSweepSpeed = (SweepSpeed)90000;

        /// <summary>
        /// Array of localized sweep speed options
        /// </summary>
        private readonly EnumLocalizer<SweepSpeed>[] _sweepSpeedOptions;
        /// <summary>
        /// Function to retrieve sweep speed from outside source
        /// </summary>
        private readonly Func<SweepSpeed> _getSweepSpeed;
        /// <summary>
        /// Action to set sweep speed on outside source
        /// </summary>
        private readonly Action<SweepSpeed> _setSweepSpeed;
        /// <summary>
        /// Command for the Zoom In button
        /// </summary>
        private readonly DelegateCommand _zoomInCommand;
        /// <summary>
        /// Command for the Zoom Out button
        /// </summary>
        private readonly DelegateCommand _zoomOutCommand;
     
        /// <summary>
        /// Public constructor  for <see cref="SweepSpeedSelectionViewModel" />
        /// </summary>
        /// <param name="rootContext">Context of the current root <see cref="UserControl"/>'s 
        /// <see cref="ViewModelBase"/></param>
        /// <param name="getSweepSpeed">delegate to get sweep speed from in the case of the caller</param>
        /// <param name="setSweepSpeed">delegate to set sweep speed to in the case of the caller</param>
        public SweepSpeedSelectionViewModel(IRootContext rootContext,
            Func<SweepSpeed> getSweepSpeed,
            Action<SweepSpeed> setSweepSpeed)
            : base(rootContext)
        {
            // create array of localized options
            _sweepSpeedOptions = GetSweepSpeedOptions();

            // store delegates
            _getSweepSpeed = getSweepSpeed;
            _setSweepSpeed = setSweepSpeed;

            // initialize commands
            _zoomInCommand = new DelegateCommand(
                () => HandleExceptions<bool>(() => Zoom(true)), CanZoomIn);
            _zoomOutCommand = new DelegateCommand(
                () => HandleExceptions<bool>(() => Zoom(false)), CanZoomOut);
        }

        /// <summary>
        /// Gets a list of supported and localized sweep speeds
        /// </summary>
        /// <returns>Array of localized sweep speed options</returns>
        private static EnumLocalizer<SweepSpeed>[] GetSweepSpeedOptions()
        {
            // Index 0 holds the largest speed because the list is sorted descending, and SWEEP_SPEED_UNKNOWN
            // is left out. Zoom depends on this order.
            return Enum.GetValues(typeof(SweepSpeed)).Cast<SweepSpeed>()
                .Where(ss => ss != SweepSpeed.SWEEP_SPEED_UNKNOWN)
                .OrderByDescending(ss => ss)
                .Select(ss => new EnumLocalizer<SweepSpeed>(ss, ss.ToLocalizedString()))
                .ToArray();
        }

        /// <summary>
        /// Gets or sets the current sweep speed
        /// </summary>
        public SweepSpeed SweepSpeed
        {
            get
            {
                // Nothing is cached here, so every read reflects the caller's current value.
                return _getSweepSpeed();
            }

            set
            {
                // The caller is only written, and the change only raised, when the value actually
                // differs.
                if (_getSweepSpeed() != value)
                {
                    _setSweepSpeed(value);
                    NotifyPropertyChanged("SweepSpeed");
                }
            }
        }

        /// <summary>
        /// Gets or sets the localized selected option
        /// </summary>
        [DependsOnProperty("SweepSpeed")]
        public EnumLocalizer<SweepSpeed> SelectedSweepSpeed
        {
            get
            {
                SweepSpeed currentValue = this.SweepSpeed;
                // This yields null when the current speed is not among the options, for example
                // SWEEP_SPEED_UNKNOWN.
                return this.SweepSpeedOptions.FirstOrDefault(localized => localized.Value == currentValue);
            }

            set
            {
                // A null selection is ignored, so clearing the selection never changes the speed.
                if (value != null)
                {
                    this.SweepSpeed = value.Value;
                }
            }
        }

        /// <summary>
        /// Gets an enumerable collection of localized options for sweep speed selection.
        /// </summary>
        public IEnumerable<EnumLocalizer<SweepSpeed>> SweepSpeedOptions
        {
            get
            {
                return _sweepSpeedOptions;
            }
        }

        /// <summary>
        /// Gets a boolean value indicating if the default sweep speed is selected.
        /// </summary>
        [DependsOnProperty("SweepSpeed")]
        public bool IsDefaultSweepSpeedSelected
        {
            get
            {
                return this.SweepSpeed == DefaultSweepSpeed;
            }
        }

        /// <summary>
        /// Gets the command bound to zooming in button.
        /// </summary>
        public ICommand ZoomInCommand
        {
            get
            {
                return _zoomInCommand;
            }
        }

        /// <summary>
        /// Gets the command bound to zooming out button.
        /// </summary>
        public ICommand ZoomOutCommand
        {
            get
            {
                return _zoomOutCommand;
            }
        }

        /// <summary>
        /// Refresh data in this sweep speed selection view model
        /// </summary>
        internal void Refresh()
        {
            // The value lives behind the external getter and can change without this setter, so
            // the change is raised here on request.
            NotifyPropertyChanged("SweepSpeed");
        }

        /// <summary>
        /// Zooms waveform(s) in or out according to supported sweep speeds.
        /// </summary>
        /// <param name="zoomIn">When true, zooms to next sweep speed greater than current value.
        /// When false, zooms to next lower speed less than current value.</param>
        /// <returns>True if zoom was successful, and false otherwise.</returns>
        internal bool Zoom(bool zoomIn)
        {
            SweepSpeed currentSpeed = SweepSpeed;
            // If the current speed is not in the list, the loop ends with index equal to Length.
            // Zooming in then picks the last (smallest) option, and zooming out returns false.
            int index = 0;
            for (; index < _sweepSpeedOptions.Length; ++index)
            {
                if (_sweepSpeedOptions[index].Value == currentSpeed)
                {
                    break;
                }
            }

            // Zooming in moves toward index 0, because the list is descending. Example: zooming in
            // from the option at index 3 moves to index 2, the next larger speed.
            index += zoomIn ? -1 : 1;

            // At either end of the list, nothing is set and false is returned.
            if (index < 0 || index >= _sweepSpeedOptions.Length)
            {
                return false;
            }
            else
            {
                SweepSpeed = _sweepSpeedOptions[index].Value;
                return true;
            }
        }

        /// <summary>
        /// Checks to see if zooming in is allowed
        /// </summary>
        /// <returns>A boolean value indicating if zooming in is allowed.</returns>
        private bool CanZoomIn()
        {
            // This is disabled while any async task runs, and when the speed equals MaxSweepSpeed.
            return !AsyncTaskManager.HasRunningTasks && this.SweepSpeed != MaxSweepSpeed;
        }

        /// <summary>
        /// Checks to see if zooming out is allowed
        /// </summary>
        /// <returns>A boolean value indicating if zooming out is allowed.</returns>
        private bool CanZoomOut()
        {
            // This is disabled while any async task runs, and when the speed equals MinSweepSpeed.
            return !AsyncTaskManager.HasRunningTasks && this.SweepSpeed != MinSweepSpeed;
        }
    }
}
