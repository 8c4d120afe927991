/*
 * Describes a configured event provider. It has a fixed provider identifier, an editable type tied
 * to a field label, a person name and a calculated usage flag. It can be copied into another
 * entity tree manager.
 */
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CodeStatDataModel.Utils.Attributes;

namespace ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract
{
    [ComVisible(true)]
    [Guid("5174B041-9F4A-4E13-9951-40044E7883BD")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEventProviderEntity : IWritableEntity, IEntityWithId, IEntityWithRevision
    {
        IEventProviderEntity CreateCopy(IEntityTreeManager entityTreeManagerForCopy);

        /// <summary>
        /// This is getter-only, so the identifier cannot change through this interface.
        /// IEventProviderList keys its indexer by this string.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        string ProviderId { get; }

        /// <summary>
        /// LabeledField ties this property to the EventProviderType entry of FieldLabel.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        [LabeledField(Enumerations.FieldLabel.EventProviderType)]
        string Type { get; set; }

        [EntityProperty(EntityPropertyCategory.Calculated)]
        bool IsUsed { get; }

        /// <summary>
        /// This one is tagged PartialEntity, unlike the Primary properties above.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.PartialEntity)]
        IPersonNameEntity Name { get; set; }
    }
}
