using ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.UISettings;

namespace ObroRo.Common.Presentation.Controls.ChannelSelection
{
    /// <summary>
    ///   View model which allows the view to bind to the <see cref="ChannelSelection"/> control.
    /// </summary>
    public class ChannelSelectionViewModel : ViewModelBase
    {
        private bool _isSelected;
        private bool _isEnabled;

        /// <summary>
        ///   Used to store persistent settings.
        /// </summary>
        private readonly UIPropertyBag _uiPropertyBag;

        /// <summary>
        ///   Initializes a new instance of <code>ChannelSelectionViewModel</code>.
        /// </summary>
        /// <param name="regionId">
        ///   The associated region ID.
        /// </param>
        /// <param name="uiPropertyBag">
        ///   Used to store persistent settings related to this object instance.
        /// </param>
        public ChannelSelectionViewModel(RegionId regionId, UIPropertyBag uiPropertyBag)
        {
            // DisplayName is localized for display, while AutomationId uses the plain RegionId
            // string.
            DisplayName = regionId.ToLocalizedString();
            this.RegionId = regionId;

            // Without a bag, this constructor loads nothing, and IsSelected starts from the field
            // default false rather than the attribute's default of true.
            if (uiPropertyBag != null)
            {
                this._uiPropertyBag = uiPropertyBag;
                // Load settings.
                _uiPropertyBag.Bind(this,true);
            }
        }

        #region Constructors
        /// <summary>
        ///   Initializes a new instance of <code>ChannelSelectionViewModel</code>.
        /// </summary>
        /// <param name="regionId">
        ///   The associated region ID.
        /// </param>
        public ChannelSelectionViewModel(RegionId regionId)
            :this(regionId, null)
        {
        }
        #endregion
        /// <summary>
        ///  Gets the region ID.
        /// </summary>
        public RegionId RegionId { get; private set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the associated channel is selected or not.
        /// </summary>
        [BoundWithUIPropertyBag(DefaultValue = "true")]
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // Notifies on every set, even when the value is unchanged. Only IsSelected carries
                // BoundWithUIPropertyBag; IsEnabled is not persisted.
                _isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        ///   Gets or sets a value indicating whether the associated channel is enabled or not.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
                NotifyPropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        ///   Gets the automation ID.
        /// </summary>
        public string AutomationId
        {
            get
            {
                // Built from RegionId rather than DisplayName, so automation ids do not change
                // with the UI language.
                return RegionId.ToString();
            }
        }
    }
}
