/*
 * Defines a selection item, which is a text entry within a category, and a separate events
 * interface kept out of COM. Text is read-only as a property and is changed through SetText. The
 * events interface declares TextChangingDirect with string-typed property-changing arguments.
 * Removability is calculated, and a copy into another entity tree manager can be requested as
 * removable.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CodeStatDataModel.Events;
using ObroRo.CodeStatDataModel.Utils.Attributes;

namespace ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract
{
    [ComVisible(true)]
    [Guid("1A43132A-6E44-4C6F-952D-582FE8D2715B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISelectionItemEntity : IWritableEntity, ISelectionItemEntityEvents, IEntityWithId, IEntityWithRevision
    {
        /// <summary>
        /// The bool asks for a removable copy.
        /// </summary>
        ISelectionItemEntity CreateCopy(IEntityTreeManager entityTreeManagerForCopy, bool createRemovableCopy);

        [EntityProperty(EntityPropertyCategory.Primary)]
        SelectionItemCategory Category { get; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        string Text { get; }
        /// <summary>
        /// This is the only member here that changes Text; the property itself has no setter.
        /// </summary>
        void SetText(string newText);

        [EntityProperty(EntityPropertyCategory.Primary)]
        NonRemovableSelectionItemId NonRemovableItemId { get; }

        /// <summary>
        /// This is tagged Calculated and has no setter, so removability cannot be set directly.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Calculated)]
        bool IsRemovable { get; }
    }
}

namespace ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract
{
    /// <summary>
    /// This interface is marked ComVisible false, while ISelectionItemEntity, which inherits it, is
    /// ComVisible true.
    /// </summary>
    [ComVisible(false)]
    public interface ISelectionItemEntityEvents
    {
        event EventHandler<EntityPropertyChangingEventArgs<string>> TextChangingDirect;
    }
}
