/*
 * Tests configuration written through one session's configuration accessor and read back through
 * accessors of new sessions opened with _server.OpenSession(). A change reaches the database only
 * when the accessor synchronizes it, so each test makes its changes, synchronizes, and then checks
 * them from a fresh accessor that has no shared state with the one that wrote them. The tests
 * cover providers, selection items, field definitions and settings; the clearing of one custom
 * field's values across cases; the refusal to save settings over a newer revision; and the refusal
 * to delete items or providers that are built in or used by a case.
 */
using System;
using System.Linq;
using ObroRo.CodeStatDataAccess;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataAccess.Exceptions;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.Interop.LifenetInterfaceDefs;
using Xunit;

namespace ObroRo.Tests
{
    /// <summary>
    /// The configuration of a case database (event providers, selection items, field definitions, settings) written
    /// through one 043 session and read back in a new one, as the program joins it (DatabaseRepository → LogOn →
    /// CreateSession), against the SQL Server stand-in; and the clearing of a custom field's values.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class CaseConfigurationDatabaseTests : DatabaseTests
    {
        /// <summary>
        /// This runs before each test's body, so every session the test opens already has role 1;
        /// the update has no WHERE clause and sets the role on every row of dbo.userdatabases.
        /// </summary>
        public CaseConfigurationDatabaseTests(DatabaseServer server) : base(server)
        {
            // The field definitions and settings are the administrator's to change.
            _server.Sql(_server.MasterDatabase, "UPDATE dbo.userdatabases SET user_role_id = 1");
        }

        [Fact]
        public void ConfigurationWrittenInOneSessionIsReadBackInANewOne()
        {
            IConfigurationAccessor configuration = _server.OpenSession().ConfigurationAccessor;
            configuration.SynchronizeAll();
            // A new database starts with the built-in items, every field's definition and its settings.
            Assert.Equal(NonRemovableSelectionItemId.InitialRhythmVentricularFibrillation,
                         configuration.GetSelectionItemList(SelectionItemCategory.InitialRhythm).ByText("Ventricular Fibrillation").NonRemovableItemId);
            // A custom field starts hidden until the administrator defines it, as
            // CustomPatientField1 is below.
            Assert.True(configuration.GetCustomFieldDefinition(DataEntryField.CustomOutcomeField3).IsHidden);
            Assert.Equal("Race", configuration.GetPredefinedFieldDefinition(DataEntryField.Race).Label);

            // The provider is created as "EMT-12" and looked up later as "emt-12", so the lookup
            // ignores case while ProviderId keeps the casing it was created with.
            IEventProviderEntity provider = configuration.EventProviders.CreateNew("EMT-12");
            provider.Type = "Paramedic";
            provider.Name.LastName = "Berg";
            // A vehicle item added by the user is read back as removable, unlike the built-in
            // items.
            configuration.GetSelectionItemList(SelectionItemCategory.Vehicle).CreateNew("Medic 7");
            ICustomFieldDefinitionEntity weight = configuration.GetCustomFieldDefinition(DataEntryField.CustomPatientField1);
            weight.IsHidden = false;
            weight.Label = "Weight";
            weight.DataType = CustomFieldDataType.IntegerNumber;
            IPredefinedFieldDefinitionEntity race = configuration.GetPredefinedFieldDefinition(DataEntryField.Race);
            race.Label = "Ethnicity";
            // The default is given by its text and read back as the built-in item RaceAsian, so it
            // is bound to the existing item rather than stored as a new one.
            race.SetDefaultSelectionItem("Asian");
            configuration.Settings.PopulationServed = 250000;
            configuration.Settings.Organization = "County EMS";
            // Nothing above reaches the database until this call; the accessor opened next sees
            // only what it wrote.
            configuration.SynchronizeAll();

            IConfigurationAccessor again = _server.OpenSession().ConfigurationAccessor;
            IEventProviderEntity readProvider = again.EventProviders.ByProviderId("emt-12");
            Assert.Equal(new[] { "EMT-12", "Paramedic", "Berg" }, new[] { readProvider.ProviderId, readProvider.Type, readProvider.Name.LastName });
            Assert.True(again.GetSelectionItemList(SelectionItemCategory.Vehicle).ByText("Medic 7").IsRemovable);
            ICustomFieldDefinitionEntity readWeight = again.GetCustomFieldDefinition(DataEntryField.CustomPatientField1);
            Assert.False(readWeight.IsHidden);
            Assert.Equal("Weight", readWeight.Label);
            Assert.Equal(CustomFieldDataType.IntegerNumber, readWeight.DataType);
            IPredefinedFieldDefinitionEntity readRace = again.GetPredefinedFieldDefinition(DataEntryField.Race);
            Assert.Equal("Ethnicity", readRace.Label);
            Assert.Equal(NonRemovableSelectionItemId.RaceAsian, readRace.GetDefaultSelectionItem().NonRemovableItemId);
            Assert.Equal(250000, again.Settings.PopulationServed);
            Assert.Equal("County EMS", again.Settings.Organization);

            // A second round in the second session changes a provider and deletes an item, and a
            // third session confirms both.
            readProvider.Type = "EMT";
            ISelectionItemList vehicles = again.GetSelectionItemList(SelectionItemCategory.Vehicle);
            vehicles.Delete(vehicles.ByText("Medic 7"));
            again.SynchronizeAll();

            IConfigurationAccessor third = _server.OpenSession().ConfigurationAccessor;
            Assert.Equal("EMT", third.EventProviders.ByProviderId("EMT-12").Type);
            // Once the item is deleted, ByText returns null instead of throwing.
            Assert.Null(third.GetSelectionItemList(SelectionItemCategory.Vehicle).ByText("Medic 7"));
        }

        [Fact]
        public void ClearingACustomFieldEmptiesItsValueInEveryCase()
        {
            IDatabaseRepositorySession session = _server.OpenSession();
            ICaseEntity @case = session.CreateNewCase();
            @case.Patient.GetCustomField(CustomPatientField.Field2).Value = "penicillin";
            @case.Patient.GetCustomField(CustomPatientField.Field3).Value = "smoker";
            @case.Outcome.GetCustomField(CustomOutcomeField.Field2).Value = "rehab";
            session.CaseDataAccessor.SaveCase(@case, false);

            // Only CustomPatientField2 is cleared. The other patient field and the outcome field
            // that shares the number 2 keep their values, and a cleared value reads back as an
            // empty string.
            session.ClearCustomFieldValues(DataEntryField.CustomPatientField2);

            ICaseEntity loaded = _server.OpenSession().CaseDataAccessor.LoadCase(@case.Id.Persistent, EntityLoadMode.ReadOnlyWithoutLock);
            Assert.Equal(string.Empty, loaded.Patient.GetCustomField(CustomPatientField.Field2).Value);
            Assert.Equal("smoker", loaded.Patient.GetCustomField(CustomPatientField.Field3).Value);
            Assert.Equal("rehab", loaded.Outcome.GetCustomField(CustomOutcomeField.Field2).Value);
            // Race is a predefined field and has no custom values to clear, so the call is refused
            // with ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => session.ClearCustomFieldValues(DataEntryField.Race));
        }

        [Fact]
        public void SettingsSavedOverANewerRevisionAreRefused()
        {
            IConfigurationAccessor first = _server.OpenSession().ConfigurationAccessor;
            // The first accessor synchronizes before the second one saves, so it holds the
            // settings at the older revision.
            first.SynchronizeSettings();
            IConfigurationAccessor second = _server.OpenSession().ConfigurationAccessor;
            second.Settings.SiteId = "North";
            second.SynchronizeSettings();

            first.Settings.SiteId = "South";
            // The stale accessor's save is refused, and the database keeps the second session's
            // value "North".
            Assert.Throws<ConcurrencyErrorException>(() => first.SynchronizeSettings());

            Assert.Equal("North", _server.OpenSession().ConfigurationAccessor.Settings.SiteId);
        }

        [Fact]
        public void ItemsAndProvidersInUseOrBuiltInAreNotDeleted()
        {
            IDatabaseRepositorySession session = _server.OpenSession();
            IConfigurationAccessor configuration = session.ConfigurationAccessor;
            configuration.EventProviders.CreateNew("EMT-30");
            configuration.GetSelectionItemList(SelectionItemCategory.ResponderType).CreateNew("Fire");
            configuration.SynchronizeAll();
            ICaseEntity @case = session.CreateNewCase();
            // The case stores the responder type as "fire" in lower case. The "Fire" item still
            // counts as used, so the match ignores case.
            @case.Incident.Responders.CreateNew(ResponderNumber.Responder1).ResponderType = "fire";
            // 0x3000: the device's shock delivery, an event of the case.
            ICaseEventEntity shock = @case.Events.CreateNew((EventType)0x3000);
            shock.ProviderId = "EMT-30";
            session.CaseDataAccessor.SaveCase(@case, false);

            // A fresh accessor is opened so that it reads item and provider usage after the case
            // was saved.
            configuration = _server.OpenSession().ConfigurationAccessor;
            ISelectionItemList responderTypes = configuration.GetSelectionItemList(SelectionItemCategory.ResponderType);
            Assert.False(responderTypes.ByText("Fire").IsRemovable);
            Assert.True(configuration.EventProviders.ByProviderId("EMT-30").IsUsed);

            // Delete only marks the provider in the accessor; the refusal comes when the change is
            // synchronized.
            configuration.EventProviders.Delete(configuration.EventProviders.ByProviderId("EMT-30"));
            Assert.Throws<BusinessLogicException>(() => configuration.SynchronizeProviders(SynchronizationOptions.Default));
            responderTypes.Delete(responderTypes.ByText("Fire"));
            Assert.Throws<BusinessLogicException>(() => configuration.SynchronizeSelectionItemList(SelectionItemCategory.ResponderType, SynchronizationOptions.Default));
            ISelectionItemList races = configuration.GetSelectionItemList(SelectionItemCategory.Race);
            // "Hispanic" is built in, so deleting it is refused even though no case uses it.
            races.Delete(races.ByText("Hispanic"));
            Assert.Throws<BusinessLogicException>(() => configuration.SynchronizeSelectionItemList(SelectionItemCategory.Race, SynchronizationOptions.Default));

            // A new session still finds all three entries, so none of the refused deletions
            // reached the database.
            IConfigurationAccessor again = _server.OpenSession().ConfigurationAccessor;
            Assert.NotNull(again.EventProviders.ByProviderId("EMT-30"));
            Assert.NotNull(again.GetSelectionItemList(SelectionItemCategory.ResponderType).ByText("Fire"));
            Assert.NotNull(again.GetSelectionItemList(SelectionItemCategory.Race).ByText("Hispanic"));
        }
    }
}
