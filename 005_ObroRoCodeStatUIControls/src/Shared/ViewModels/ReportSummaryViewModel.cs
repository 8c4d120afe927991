using System;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CodeStatDataModel.Events;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.Shared.ViewModels
{
	#region Class ReportSummaryViewModel

	/// <summary>
	/// Holds data about a report relevant to the summary view.
	/// </summary>
	public class ReportSummaryViewModel : ViewModelBase
	{
		#region Member Variables

		/// <summary>
		/// ReportEntity.
		/// </summary>
		private readonly IReportEntity _reportEntity;

		/// <summary>
		/// The adjusted time property.
		/// </summary>
		private DateTime _adjustedTime;

		/// <summary>
		/// The time adjustment property.
		/// </summary>
		private TimeSpan _timeAdjustment;

		/// <summary>
		/// Device model as a string.
		/// </summary>
		private readonly String _deviceModel;

		/// <summary>
		/// Device id as a string.
		/// </summary>
		private readonly string _deviceId;

		/// <summary>
		/// Short label, identifying up the report.
		/// </summary>
		private readonly string _reportLabel;

		/// <summary>
		/// Indicates whether the report has never been opened.
		/// </summary>
		private readonly Boolean _isReportNew;

		/// <summary>
		/// Indicates whether the report has CVDAC results or not.
		/// </summary>
		private readonly Boolean _hasCVDAC;

		/// <summary>
		/// Indicates whether the report has audio data.
		/// </summary>
		private readonly Boolean _hasAudio;

		/// <summary>
		/// Holds the audio data state that is used to generate the IconAudioImage property value.
		/// </summary>
		private readonly AudioStatus _audioStatus;

        #endregion

        #region Construction & Destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportSummaryViewModel"/> class.
        /// </summary>
        /// <param name="reportEntity">The report entity.</param>
        /// <exception cref="ArgumentNullException"><paramref name="reportEntity"/> is <see langword="null"/>.</exception>
        public ReportSummaryViewModel(IReportEntity reportEntity)
        {
	        // The summary view model cannot be built without a report entity, so every property
	        // below may assume one.
	        if (reportEntity == null)
	        {
                throw new ArgumentNullException("reportEntity");
	        }

	        // This must be assigned before RefreshTimeAndAdjustment, which reads the report
	        // through the ReportEntity property.
	        _reportEntity = reportEntity;

	        // This goes through the property setters so change notifications are raised. The same
	        // call runs again whenever the parent patient record changes.
	        RefreshTimeAndAdjustment();

            // Device model, device id, label and new status are read once here. Unlike the times,
            // they are not refreshed when the parent record changes.
            _deviceModel = _reportEntity.GetDeviceModelString();
	        _deviceId = _reportEntity.GetDeviceIdString();
            _reportLabel = _reportEntity.GetLabel();
            _isReportNew = (_reportEntity.Status == ReportStatus.New);

	        // Without audio, _audioStatus keeps its default value, and HasValidAudio and
	        // HasInvalidAudio both return false.
	        _hasAudio = _reportEntity.HasAudio;
	        if (_hasAudio)
	        {
		        // The episode reference is disposed as soon as the audio status has been read.
		        using (IDeviceEpisodeReference reference = _reportEntity.CreateDeviceEpisodeReference())
		        {
			        _audioStatus = reference.Value.Report().AudioStatus;
		        }
	        }

            // HasCVDAC is true only when CPR data exists, has a CVDAC result, and was processed
            // successfully by either CDAC or VDAC. Otherwise it stays false.
            if (_reportEntity.HasCPRData && _reportEntity.CPRData.HasCVDACResult)
            {
                _hasCVDAC = _reportEntity.CPRData.CVDACResult.IsSuccessfullyProcessedWithCDAC || _reportEntity.CPRData.CVDACResult.IsSuccessfullyProcessedWithVDAC;
            }

	        // The parent record holds a reference to this instance until Dispose removes the
	        // handler.
	        _reportEntity.ParentDevicePatientRecord.Changed += ParentDevicePatientRecordChanged;
        }

        /// <summary>
        /// Handles the ParentDevicePatientRecord's Changed event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ChangedEventArgs"/> instance containing the event data.</param>
        private void ParentDevicePatientRecordChanged(object sender, ChangedEventArgs e)
        {
            RefreshTimeAndAdjustment();
        }

        /// <summary>
        /// Refresh time and time adjustment.
        /// </summary>
        private void RefreshTimeAndAdjustment()
        {
            // The time adjustment is stored in days, so a value of 1 gives a TimeSpan of 24 hours.
            this.AdjustedTime = this.ReportEntity.GetReportStartAdjustedTime();
            this.TimeAdjustment = TimeSpan.FromDays(this.ReportEntity.ParentDevicePatientRecord.ActualTimeAdjustmentInDays);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><see langword="true"/> to release both managed and unmanaged resources, <see langword="false"/> to release only unmanaged resources.</param>
        protected override void Dispose(Boolean disposing)
        {
            // Repeated Dispose calls do nothing, so the handler is removed only once.
            if (IsDisposed)
            {
                return;
            }

            try
            {
                if (disposing)
                {
                    // The handler is removed only on explicit disposal, not from a finalizer.
                    _reportEntity.ParentDevicePatientRecord.Changed -= ParentDevicePatientRecordChanged;
                }
            }
            finally
            {
                // The base class is disposed even if removing the handler throws.
                base.Dispose(disposing);
            }
        }

        #endregion

        #region Overrides of Object

        /// <summary>
        /// Returns a textual representation of the <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A string that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override String ToString()
        {
	        // Lists that fall back to ToString show the report label.
	        return this.ReportLabel;
        }
        #endregion

        #region Properties

        #region Interface Properties

        /// <summary>
        /// Gets the report entity.
        /// </summary>
        /// <value>The report entity.</value>
        public IReportEntity ReportEntity
        {
            get { return _reportEntity; }
        }

        /// <summary>
        /// Gets the report entity adjusted time.
        /// </summary>
        /// <value>The report entity adjusted time.</value>
        public DateTime AdjustedTime
        {
            get { return _adjustedTime;}
            private set
            {
                this.ChangeValueProperty("AdjustedTime", ref _adjustedTime, value);
            }
        }

        /// <summary>
        /// Gets the time adjustment.
        /// </summary>
        /// <value>The time adjustment.</value>
        public TimeSpan TimeAdjustment
        {
            get { return _timeAdjustment; }
            private set
            {
                this.ChangeValueProperty("TimeAdjustment", ref _timeAdjustment, value);
            }
        }

        /// <summary>
        /// Gets the device model.
        /// </summary>
        /// <value>The device model.</value>
        public String DeviceModel
        {
            get { return _deviceModel; }
        }

        /// <summary>
        /// Gets the device ID.
        /// </summary>
        /// <value>The device ID.</value>
        public String DeviceId
        {
            get { return _deviceId; }
        }

        /// <summary>
        /// Gets the report label.
        /// </summary>
        /// <value>The report label.</value>
        public String ReportLabel
        {
            get { return _reportLabel; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="ReportSummaryViewModel"/> is new.
        /// </summary>
        /// <value><see langword="true"/> if new; otherwise, <see langword="false"/>.</value>
        public Boolean IsReportNew
        {
            get { return _isReportNew; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has CVDAC.
        /// </summary>
        /// <value>
        /// <see langword="true"/> if this instance has CVDAC; otherwise, <see langword="false"/>.
        /// </value>
        public Boolean HasCVDAC
        {
            get { return _hasCVDAC; }
        }

		/// <summary>
		/// Any audio status other than Invalid counts as valid.
		/// </summary>
		public Boolean HasValidAudio
		{
			get
			{
				return this._hasAudio && this._audioStatus != AudioStatus.Invalid;
			}
		}

		/// <summary>
		/// When audio is present, exactly one of HasValidAudio and HasInvalidAudio is true.
		/// </summary>
		public Boolean HasInvalidAudio
		{
			get
			{
				return this._hasAudio && this._audioStatus == AudioStatus.Invalid;
			}
		}
		#endregion

		#endregion

	}

	#endregion
}
