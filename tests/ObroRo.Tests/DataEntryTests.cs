using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using ObroRo.CodeStat.UI.Controls.CaseView.DataEntry.ViewModels;
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.Common.Presentation.Core;
using ObroRo.Interop.LifenetInterfaceDefs;
using Xunit;

namespace ObroRo.Tests
{
    /// <summary>
    /// Data entry of the case view (005): the patient's age and birth date, and a cardiac date/time pair,
    /// checked as the bound view asks for errors and written to the case made in memory.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class DataEntryTests
    {
        /// <summary>
        /// The repository session the case lives in; field definitions are made on first use.
        /// </summary>
        private sealed class Session : IRepositorySession, IConfigurationAccessor
        {
            private readonly GenericEntityTreeManager _configuration;
            private readonly Dictionary<DataEntryField, ICustomFieldDefinitionEntity> _customFields = new Dictionary<DataEntryField, ICustomFieldDefinitionEntity>();

            public Session()
            {
                _configuration = new GenericEntityTreeManager(this, true);
            }

            public ICaseDataAccessor CaseDataAccessor { get { return null; } }
            public IConfigurationAccessor ConfigurationAccessor { get { return this; } }
            public bool IsRepositoryWritable() { return true; }
            public string UserFullName { get { return "Tester"; } }
            public Dispatcher SessionDispatcher { get; } = Dispatcher.CurrentDispatcher;
            public CaseStorageType StorageType { get { return CaseStorageType.Hospital; } }

            public void SynchronizeProviders(SynchronizationOptions options) { }
            public void SynchronizeFieldDefinitions(SynchronizationOptions options) { }
            public void SynchronizeSelectionItemList(SelectionItemCategory category, SynchronizationOptions options) { }
            public void SynchronizeSettings(SynchronizationOptions options) { }
            public void SynchronizeAll(SynchronizationOptions options) { }
            public IEventProviderList EventProviders { get { return null; } }
            public ISettingsEntity Settings { get { return null; } }

            public IPredefinedFieldDefinitionEntity GetPredefinedFieldDefinition(DataEntryField fieldId)
            {
                return new PredefinedFieldDefinitionEntity(_configuration, fieldId, true, true, 100);
            }

            public ICustomFieldDefinitionEntity GetCustomFieldDefinition(DataEntryField fieldId)
            {
                ICustomFieldDefinitionEntity definition;
                if (!_customFields.TryGetValue(fieldId, out definition))
                    _customFields[fieldId] = definition = new CustomFieldDefinitionEntity(_configuration, fieldId);
                return definition;
            }

            public ISelectionItemList GetSelectionItemList(SelectionItemCategory category)
            {
                return new SelectionItemList(_configuration, category);
            }
        }

        private static readonly DateTime CallReceived = new DateTime(2020, 6, 1, 10, 0, 0);

        /// <summary>
        /// A case whose start is the call received at CallReceived.
        /// </summary>
        private static CaseEntity NewCase()
        {
            var @case = new CaseEntity(new GenericEntityTreeManager(new Session(), true));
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
    }
}
