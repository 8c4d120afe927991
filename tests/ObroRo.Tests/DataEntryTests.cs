using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStat.UI.Controls.CaseView.DataEntry.ViewModels;
using ObroRo.CodeStat.UI.Controls.CaseView.EventTimeline;
using ObroRo.CodeStat.UI.Controls.CaseView.EventTimeline.Periods;
using ObroRo.CodeStat.UI.Controls.EventEdit;
using ObroRo.CodeStat.UI.Controls.EventEdit.ViewModels;
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.Timeline;
using ObroRo.Interop.LifenetInterfaceDefs;
using Xunit;

namespace ObroRo.Tests
{
    /// <summary>
    /// Data entry of the case view (005): the patient's age and birth date, and a cardiac date/time pair,
    /// checked as the bound view asks for errors and written to the case made in memory; and the periods
    /// that the case view's event timeline draws from the events.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class DataEntryTests
    {
        private static readonly DateTime CallReceived = new DateTime(2020, 6, 1, 10, 0, 0);

        /// <summary>
        /// A case whose start is the call received at CallReceived.
        /// </summary>
        private static CaseEntity NewCase()
        {
            var @case = TestData.NewCase();
            @case.Incident.IncidentEvents.CreateNew(EventType.CallReceived).DateTime = CallReceived;
            return @case;
        }

        private static EnumLocalizer<AgeUnits> Unit(PatientDataEntryViewModel vm, AgeUnits units)
        {
            return vm.AgeUnitsValues.Single(u => u.Value == units);
        }

        [Fact]
        public void PatientAgeAndBirthDateAreCheckedAndWrittenToTheCase()
        {
            var @case = NewCase();
            var vm = new PatientDataEntryViewModel(@case.Patient);
            Assert.Equal(CallReceived, (DateTime?)@case.GetAdjustedStartTime());

            // Without a birth date the age is entered by hand and kept as the custom age.
            Assert.True(vm.IsAgeEnabled);
            vm.AgeUnit = Unit(vm, AgeUnits.Years);
            vm.AgeValue = 45;
            Assert.Equal(new PatientAge { AgeValue = 45, Units = AgeUnits.Years }, @case.Patient.CustomAge);
            Assert.Equal(string.Empty, vm["AgeValue"]);

            // A birth date replaces the hand-entered age: the age is then computed from the case start.
            vm.BirthDate = new DateTime(1980, 3, 15);
            Assert.Equal(new DateTime(1980, 3, 15), (DateTime?)@case.Patient.BirthDate);
            Assert.Equal(AgeUnits.Unspecified, @case.Patient.CustomAge.Units);
            Assert.Equal(40, vm.AgeValue.Value);
            Assert.Equal(AgeUnits.Years, vm.AgeUnit.Value);
            Assert.False(vm.IsAgeEnabled);
            Assert.Equal(string.Empty, vm["BirthDate"]);
            Assert.True(vm.CanSave());

            // An infant's age is given in weeks.
            vm.BirthDate = CallReceived.Date.AddDays(-30);
            Assert.Equal(4, vm.AgeValue.Value);
            Assert.Equal(AgeUnits.Weeks, vm.AgeUnit.Value);
        }

        [Fact]
        public void InvalidPatientBirthDateOrAgeIsRefused()
        {
            var vm = new PatientDataEntryViewModel(NewCase().Patient);

            vm.BirthDate = CallReceived.AddDays(1);
            Assert.Equal(LocalizableCaseViewStrings.IncorrectBirthDate, vm["BirthDate"]);
            Assert.False(vm.CanSave());

            // A birth date at most 150 years before the case start is accepted.
            vm.BirthDate = CallReceived.Date.AddYears(-150).AddDays(1);
            Assert.Equal(string.Empty, vm["BirthDate"]);
            Assert.True(vm.CanSave());
            vm.BirthDate = CallReceived.Date.AddYears(-150).AddDays(-1);
            Assert.Equal(string.Format(LocalizableCaseViewStrings.BirthDateIsTooOld, 150), vm["BirthDate"]);
            Assert.False(vm.CanSave());

            // Without a birth date, only an age in years is capped.
            vm.BirthDate = null;
            Assert.Equal(string.Empty, vm["BirthDate"]);
            vm.AgeUnit = Unit(vm, AgeUnits.Years);
            vm.AgeValue = 151;
            Assert.Equal(string.Format(LocalizableCaseViewStrings.BirthDateIsTooOld, 150), vm["AgeValue"]);
            Assert.False(vm.CanSave());
            vm.AgeUnit = Unit(vm, AgeUnits.Months);
            Assert.Equal(string.Empty, vm["AgeValue"]);
            Assert.True(vm.CanSave());
        }

        [Fact]
        public void CardiacDateAndTimeAreWrittenAsOneEventOnlyWhenBothAreGiven()
        {
            var @case = NewCase();
            var vm = new CardiacDataEntryViewModel(@case.Cardiac);

            // A time without a date is refused and nothing is stored.
            vm.CollapseTime = new DateTime(1, 1, 1, 9, 55, 30);
            Assert.Equal(LocalizableCaseViewStrings.DataEntryDateHasToBeEntered, vm["CollapseDate"]);
            Assert.False(vm.CanSave());
            Assert.DoesNotContain(@case.Events, e => e.Type == EventType.Collapse);

            // With the date the pair is one event: the date's day at the time's time of day.
            vm.CollapseDate = new DateTime(2020, 6, 1);
            Assert.Equal(string.Empty, vm["CollapseDate"]);
            Assert.Equal(string.Empty, vm["CollapseTime"]);
            Assert.True(vm.CanSave());
            Assert.Equal(new DateTime(2020, 6, 1, 9, 55, 30), @case.Events.Single(e => e.Type == EventType.Collapse).AdjustedTime);

            // A date outside the range the user interface accepts is refused.
            vm.CollapseDate = new DateTime(1800, 1, 1);
            Assert.NotEqual(string.Empty, vm["CollapseDate"]);
            Assert.False(vm.CanSave());
        }

        [Fact]
        public void CardiacDateAndTimeShownFollowAnEventChangedElsewhere()
        {
            var @case = NewCase();
            var vm = new CardiacDataEntryViewModel(@case.Cardiac);
            var notified = new List<string>();
            vm.PropertyChanged += (s, e) => notified.Add(e.PropertyName);

            // The collapse is entered in another view (the events pane) of the same case.
            using (@case.EntityTreeManager.StartEditing())
            {
                @case.Events.CreateNew(EventType.Collapse).AdjustedTime = new DateTime(2020, 6, 1, 9, 55, 30);
            }

            Assert.Equal(new DateTime(2020, 6, 1, 9, 55, 30), vm.CollapseTime);
            Assert.Contains("CollapseDate", notified);
            Assert.Contains("CollapseTime", notified);
        }

        [Fact]
        public void EnteredShockEnergyAndProcedureAttemptsAreCheckedAgainstTheirRanges()
        {
            var @case = NewCase();
            var shock = new EventSubCategorySelectionViewModel(EventCategory.Procedure,
                new EventEditor(@case.Events.CreateNew(EventType.eIELEnteredShock)), false);
            var energy = shock.EventValues.Single();

            energy.DisplayValue = "360";
            Assert.True(energy.IsValid);
            // A shock of more than 1000 J is refused.
            energy.DisplayValue = "1500";
            Assert.False(energy.IsValid);

            var intubation = new EventSubCategorySelectionViewModel(EventCategory.Procedure,
                new EventEditor(@case.Events.CreateNew(EventType.eIELINTUB)), false);
            var attempts = intubation.EventValues.Single();

            attempts.DisplayValue = "2";
            Assert.True(attempts.IsValid);
            attempts.DisplayValue = "-1";
            Assert.False(attempts.IsValid);
        }

        /// <summary>
        /// The timeline of the case view: ten minutes from CallReceived.
        /// </summary>
        private sealed class Timeline : ITimelineProvider
        {
            public event EventHandler TimelineBoundsChanged { add { } remove { } }
            public event EventHandler ViewportBoundsChanged { add { } remove { } }
            public event EventHandler MarkerChanged { add { } remove { } }
            public TimeInterval TimelineBounds { get; } = new TimeInterval(CallReceived, TimeSpan.FromMinutes(10));
            public TimeInterval ViewportBounds { get { return TimelineBounds; } }
            public DateTime MarkerPosition { get { return CallReceived; } }
            public TimelineMarkerType MarkerType { get { return TimelineMarkerType.None; } }
        }

        [Fact]
        public void ADeviceAnnotationWhoseRoscMeaningIsEnabledAgainOpensItsRoscPeriodOnTheTimeline()
        {
            var @case = NewCase();
            IReportEntity report = @case.DevicePatientRecords.CreateNew().Reports.CreateNew(ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE);
            // 0x3058: the device's annotation, here "ROSC" with its CPR meaning disabled.
            ICaseEventEntity rosc = @case.Events.CreateNewReportBound((EventType)0x3058, report, CallReceived.AddMinutes(4));
            rosc.Values.GetByTypeOrCreateNew(EventValue.String0500).ValueString = "ROSC";
            rosc.DisableCPRMeaning(true);

            using (var events = new ReportEventSetEx(report))
            using (var timeline = new EventTimelineViewModel(new Timeline(), events))
            {
                Assert.Empty(timeline.Periods);

                rosc.DisableCPRMeaning(false);

                TimelinePeriodViewModel period = Assert.IsType<ROSCPeriodViewModel>(timeline.Periods.Single());
                Assert.Same(rosc, period.StartEvent);
                Assert.Null(period.StopEvent);
            }
        }
    }
}
