using System.Collections.Generic;
using System.Windows.Threading;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.Tests
{
    /// <summary>
    /// Cases made in memory for the tests of the parts that work on a case.
    /// </summary>
    internal static class TestData
    {
        /// <summary>
        /// The repository session a case lives in (the program has the database and the case-file
        /// sessions); field definitions are made on first use.
        /// </summary>
        private sealed class Session : IRepositorySession, IConfigurationAccessor
        {
            private readonly GenericEntityTreeManager _configuration;
            private readonly Dictionary<DataEntryField, ICustomFieldDefinitionEntity> _customFields = new Dictionary<DataEntryField, ICustomFieldDefinitionEntity>();

            public Session(CaseStorageType storageType)
            {
                StorageType = storageType;
                _configuration = new GenericEntityTreeManager(this, true);
            }

            public ICaseDataAccessor CaseDataAccessor { get { return null; } }
            public IConfigurationAccessor ConfigurationAccessor { get { return this; } }
            public bool IsRepositoryWritable() { return true; }
            public string UserFullName { get { return "Tester"; } }
            public Dispatcher SessionDispatcher { get; } = Dispatcher.CurrentDispatcher;
            public CaseStorageType StorageType { get; private set; }

            public void SynchronizeProviders(SynchronizationOptions options) { }
            public void SynchronizeFieldDefinitions(SynchronizationOptions options) { }
            public void SynchronizeSelectionItemList(SelectionItemCategory category, SynchronizationOptions options) { }
            public void SynchronizeSettings(SynchronizationOptions options) { }
            public void SynchronizeAll(SynchronizationOptions options) { }
            public IEventProviderList EventProviders { get { return null; } }
            public ISettingsEntity Settings
            {
                get { return new SettingsEntity(_configuration) { Organization = "Organization" }; }
            }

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

        /// <summary>
        /// A new case in a session of the given storage type.
        /// </summary>
        public static CaseEntity NewCase(CaseStorageType storageType = CaseStorageType.Hospital)
        {
            return new CaseEntity(new GenericEntityTreeManager(new Session(storageType), true));
        }
    }
}
