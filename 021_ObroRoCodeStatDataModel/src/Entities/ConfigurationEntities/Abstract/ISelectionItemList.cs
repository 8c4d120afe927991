/*
 * Declares the tracked collection of selection items for one SelectionItemCategory. Items are
 * looked up by id, by position or by text, and text is also the default COM indexer key. Items are
 * created from text alone, or with a NonRemovableSelectionItemId through CreateNewEx. They can be
 * copied in as removable or not and deleted, and the whole list can be copied into another entity
 * tree manager.
 */
using System.Collections;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CodeStatDataModel.Entities.Structures;

namespace ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract
{
    [ComVisible(true)]
    [Guid("323BF9F5-564D-4140-B7FF-78C102CC5998")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISelectionItemList : ITrackableCollection<ISelectionItemEntity>
    {
        [DispId(-4)] // DISPID_NEWENUM
        new IEnumerator GetEnumerator();

        [DispId(0)] // DISPID_VALUE
        ISelectionItemEntity this[string itemText] { get; }

        [DispId(1)]
        int Count { get; }
        
        /// <summary>
        /// The list has a single category, exposed read-only.
        /// </summary>
        SelectionItemCategory Category { get; }

        ISelectionItemEntity ById(ReferencingEntityId entityId);

        ISelectionItemEntity ByIndex(int index);

        ISelectionItemEntity ByText(string text);
        bool ContainsItem(string itemText);
        ISelectionItemEntity GetExistingOrCreateNew(string itemText);
        ISelectionItemEntity CreateNew(string itemText);
        /// <summary>
        /// This is the only member here that takes a NonRemovableSelectionItemId. CreateNew and
        /// GetExistingOrCreateNew take text only.
        /// </summary>
        ISelectionItemEntity CreateNewEx(string itemText, NonRemovableSelectionItemId nonRemovableItemId);

        /// <summary>
        /// The bool chooses whether the added copy is removable.
        /// </summary>
        ISelectionItemEntity AddCopy(ISelectionItemEntity entity, bool addAsRemovable);

        void Delete(ISelectionItemEntity item);

        ISelectionItemList CopyItems(IEntityTreeManager entityTreeManagerForCopy);
    }
}
