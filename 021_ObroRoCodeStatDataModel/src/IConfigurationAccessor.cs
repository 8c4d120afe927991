/*
 * Refreshes configuration from the repository and serves it. The Synchronize methods reload
 * providers, field definitions, one selection-item category, the settings or everything, under
 * SynchronizationOptions flags. The getters return event providers, field definitions by
 * data-entry field, selection lists by category, and the settings entity.
 */
namespace ObroRo.CodeStatDataModel
{
    using System.Runtime.InteropServices;
    using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
    using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;

    [Guid("D10D57D5-0A5C-4E44-92E6-AB4CBDBC4CD7")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IConfigurationAccessor
    {
        void SynchronizeProviders(SynchronizationOptions options);

        void SynchronizeFieldDefinitions(SynchronizationOptions options);

        /// <summary>
        /// Only SynchronizeSettings and SynchronizeAll default their options to Default; this
        /// method and the two above require options explicitly.
        /// </summary>
        void SynchronizeSelectionItemList(SelectionItemCategory category, SynchronizationOptions options);

        void SynchronizeSettings(SynchronizationOptions options = SynchronizationOptions.Default);

        void SynchronizeAll(SynchronizationOptions options = SynchronizationOptions.Default);

        IEventProviderList EventProviders { get; }

        IPredefinedFieldDefinitionEntity GetPredefinedFieldDefinition(DataEntryField fieldId);

        ICustomFieldDefinitionEntity GetCustomFieldDefinition(DataEntryField fieldId);

        ISelectionItemList GetSelectionItemList(SelectionItemCategory category);

        ISettingsEntity Settings { get; }
    }
}
