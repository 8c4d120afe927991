/*
 * Holds a user-editable start-date range for the case list's start-time primary filter. Both
 * bounds may be null and are bound to the UI property bag. The constructor stores the given bounds
 * as they are, so only values assigned through the setters are widened to whole days.
 */
namespace ObroRo.CodeStat.UI.Controls.CaseList.CaseFilters {
    using System;
    using Common.Presentation.UISettings;
    using ObroRo.CodeStatDataModel;
    using ObroRo.CodeStatDataModel.BusinessLogic;

    public class PrimaryByCustomCaseStartDateFilterViewModel : PrimaryFilterViewModel
    {
        private readonly UIPropertyBag _uiSettings;

        private DateTime? _startDateMin;
        private DateTime? _startDateMax;

        public PrimaryByCustomCaseStartDateFilterViewModel(string displayName, DateTime? startDateMin, DateTime? startDateMax, UIPropertyBag uiSettings) :
            base(displayName, PrimaryFilterType.ByStartTime)
        {
            if (uiSettings == null) {
                throw new ArgumentNullException("uiSettings");
            }
            _uiSettings = uiSettings;

            _startDateMin = startDateMin;
            _startDateMax = startDateMax;

            // Binding runs last, after the settings bag and both bounds have been stored.
            _uiSettings.Bind(this, true);
        }

        public override bool CanSetCustomStartDateRange { get { return true; } }

        [BoundWithUIPropertyBag]
        public override DateTime? StartDateMin
        {
            get { return _startDateMin; }
            // A new minimum is moved to the start of its day, so the range covers that whole day.
            set { ChangeNullableProperty("StartDateMin", ref _startDateMin, TimeHelper.StartOfDay(value)); }
        }

        [BoundWithUIPropertyBag]
        public override DateTime? StartDateMax
        {
            get { return _startDateMax; }
            // A new maximum is moved to the end of its day; for example, any time on the 5th
            // becomes that day's final moment.
            set { ChangeNullableProperty("StartDateMax", ref _startDateMax, TimeHelper.EndOfDay(value)); }
        }

        public UIPropertyBag UISettings { get { return _uiSettings;} }
    }
}
