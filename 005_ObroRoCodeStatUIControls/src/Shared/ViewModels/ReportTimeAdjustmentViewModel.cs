using System;
using ObroRo.CodeStat.Presentation;
using ObroRo.CodeStat.Presentation.Converters;
using ObroRo.CodeStat.UI.Controls.Shared.Resources;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataAccess.Exceptions;
using System.Diagnostics.CodeAnalysis;

namespace ObroRo.CodeStat.UI.Controls.Shared.ViewModels
{
    /// <summary>
    /// View model for editing user time adjustments on reports.
    /// </summary>
    public class ReportTimeAdjustmentViewModel : ViewModelBase
    {
        private readonly IReportEntity _report;
        private readonly DateTime _reportStartDeviceDateTime;
        private DateTime? _reportStartAdjustedDateOnly;
        private DateTime? _reportStartAdjustedTimeOnly;

        public ReportTimeAdjustmentViewModel(IReportEntity report)
        {
            if (report == null)
                throw new ArgumentNullException("report");

            // The read-only check runs before any field is set.
            if (!report.EntityTreeManager.IsOpenAsWritable)
                throw new AuthorizationErrorException(NonLocalizableSharedStrings.UserTimeAdjustmentViewModelCannotBeCreatedForReadOnlyCaseError);

            _report = report;
            _reportStartDeviceDateTime = report.GetReportStartDeviceTime();
            // The date part and the time part both start from the same adjusted value, so before
            // any edit the combined value equals adjustedTime.
            var adjustedTime = TimeHelper.DeviceToAdjusted(_reportStartDeviceDateTime, report.ParentDevicePatientRecord.UserTimeAdjustmentInDays);
            _reportStartAdjustedDateOnly = adjustedTime.Date;
            _reportStartAdjustedTimeOnly = adjustedTime;
            // A combined report is labelled with its origin report's details.
            DisplayName = report.IsCombinedReport ? GetDisplayName(report.GetOriginReport()) : GetDisplayName(report);
        }

        private static string GetDisplayName(IReportEntity report)
        {
            return String.Format(LocalizableSharedStrings.UserTimeAdjustmentReportDetailsFormatString, 
                                 report.ParentDevicePatientRecord.DeviceModelString, report.ParentDevicePatientRecord.DeviceSerialNumber, 
                                 report.GetLabel(), report.ParentDevicePatientRecord.DPRId);
        }

        public bool CanApply()
        {
            return String.IsNullOrEmpty(this[CSS.ToolBox.ReflectionHelper.GetPropertyName<ReportTimeAdjustmentViewModel, DateTime?>(this, x => x.ReportStartAdjustedDateTime)]);
        }

        /// <summary>
        /// Applies the new user time adjustment. Updates the adjusted time on user times for the report and all its subreports.
        /// </summary>
        /// <remarks>CanApply() must return <c>true</c> prior to this method call, or exception will be thrown</remarks>
        /// <exception cref="InvalidOperationException">Details must be valid, and persisted</exception>
        /// <exception cref="System.IO.IOException">Time adjustment has failed.</exception>
        public void Apply()
        {
            // CanApply already fails when either part is empty. The HasValue check keeps .Value
            // from throwing.
            if (!CanApply() || !UserTimeAdjustment.HasValue)
                throw new InvalidOperationException();

            // The span is passed as fractional days, so +01:30 becomes 0.0625.
            _report.AdjustTime(TimeAdjustmentType.User, UserTimeAdjustment.Value.TotalDays);
        }

        #region Properties

        /// <summary>
        /// Gets the difference between adjusted and device values, if they are defined.
        /// </summary>
        [DependsOnProperty("ReportStartAdjustedDateTime")]
        public TimeSpan? UserTimeAdjustment
        {
            get
            {
                // Positive when the adjusted start is later. For example, device 10:00 and
                // adjusted 12:30 on the same date gives +02:30.
                return ReportStartAdjustedDateTime.HasValue ? ReportStartAdjustedDateTime.Value - ReportStartDeviceDateTime : (TimeSpan?)null;
            }
        }

        /// <summary>
        /// Gets start of the report in device time.
        /// </summary>
        public DateTime ReportStartDeviceDateTime
        {
            get { return _reportStartDeviceDateTime; }
        }

        /// <summary>
        /// Gets start of the report in adjusted time. Value of this property is found by combining <see cref="ReportStartAdjustedDateOnly"/> and
        /// <see cref="ReportStartAdjustedTimeOnly"/>.
        /// </summary>
        [DependsOnProperty("ReportStartAdjustedDateOnly")]
        [DependsOnProperty("ReportStartAdjustedTimeOnly")]
        public DateTime? ReportStartAdjustedDateTime
        {
            get
            {
                var dateOnly = ReportStartAdjustedDateOnly;
                var timeOnly = ReportStartAdjustedTimeOnly;
                // Only the Date of the date part and the TimeOfDay of the time part are used. If
                // either is null, the result is null. For example, date part 12:00 on day D plus
                // time part 08:15 on any day gives 08:15 on day D.
                return (dateOnly.HasValue && timeOnly.HasValue) ? dateOnly.Value.Date + timeOnly.Value.TimeOfDay : (DateTime?) null;
            }
        }

        /// <summary>
        /// Gets or sets the part of <see cref="ReportStartAdjustedDateTime"/> representing pure date construct (YYYY-MM-DD)
        /// </summary>
        [DependsOnProperty("ReportStartAdjustedTimeOnly")]
        public DateTime? ReportStartAdjustedDateOnly
        {
            get { return _reportStartAdjustedDateOnly; }
            set { ChangeNullableProperty(CSS.ToolBox.ReflectionHelper.GetPropertyName(() => ReportStartAdjustedDateOnly), ref _reportStartAdjustedDateOnly, value); }
        }

        /// <summary>
        /// Gets or sets the part of <see cref="ReportStartAdjustedDateTime"/> representing pure time construct (00:00:00.000)
        /// </summary>
        [DependsOnProperty("ReportStartAdjustedDateOnly")]
        public DateTime? ReportStartAdjustedTimeOnly
        {
            get { return _reportStartAdjustedTimeOnly; }
            set { ChangeNullableProperty(CSS.ToolBox.ReflectionHelper.GetPropertyName(() => ReportStartAdjustedTimeOnly), ref _reportStartAdjustedTimeOnly, value); }
        }

        #endregion

        #region IDataErrorInfo

        public override string this[string columnName]
        {
            get
            {
                // All three names get the same check, so an error on the combined value is shown
                // on both pickers. Date and time are never validated separately.
                if (columnName == CSS.ToolBox.ReflectionHelper.GetPropertyName<ReportTimeAdjustmentViewModel, DateTime?>(this, x => x.ReportStartAdjustedDateOnly) ||
                    columnName == CSS.ToolBox.ReflectionHelper.GetPropertyName<ReportTimeAdjustmentViewModel, DateTime?>(this, x => x.ReportStartAdjustedTimeOnly) ||
                    columnName == CSS.ToolBox.ReflectionHelper.GetPropertyName<ReportTimeAdjustmentViewModel, DateTime?>(this, x => x.ReportStartAdjustedDateTime))
                {
                    var adjustedReportStartDateTimeLocal = ReportStartAdjustedDateTime;
                    if (adjustedReportStartDateTimeLocal == null)
                    {
                        return string.Format(LocalizableSharedStrings.DateTimeIsEmptyValidationError);
                    }

                    // Both bounds are inclusive. A value exactly at MinUIDateTime or MaxUIDateTime
                    // passes.
                    if (adjustedReportStartDateTimeLocal < ObroRo.CodeStat.Presentation.Constants.MinUIDateTime ||
                        adjustedReportStartDateTimeLocal > ObroRo.CodeStat.Presentation.Constants.MaxUIDateTime)
                    {
                        return String.Format(LocalizableSharedStrings.DateTimeIsOutOfRangeValidationErrorFormatString,
                            CSDateTimeToDateStringConverter.Convert(Presentation.Constants.MinUIDateTime),
                            CSDateTimeToDateStringConverter.Convert(Presentation.Constants.MaxUIDateTime));
                    }
                }

                // Null means no error. CanApply treats null and empty alike as valid.
                return null;
            }
        }
        #endregion
    }
}
