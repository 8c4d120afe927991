/*
 * Holds the selection-list rules shared by the list and field view models. It covers duplicate
 * detection over edited names, the check that gates adding a new item, and writing pending renames
 * back to the underlying entities.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace ObroRo.CSS.UI.Administration.ViewModels
{
    internal static class SelectionItemCollectionHelper
    {
        internal static bool DoesSelectionItemCollectionContainDuplicate(ObservableCollection<SelectionItemEntityViewModel> selectionItemCollection)
        {
            // Pairs every item with every other item, skipping self-pairs by reference, and
            // compares EditedName exactly and case-sensitively. For "Red", "Blue", "Red" the first
            // and third items form a matching pair, so the result is true. A null collection
            // yields false.
            if (selectionItemCollection == null)
            {
                return false;
            }

            var result = selectionItemCollection
                .SelectMany(currentSelectionItemEntity => selectionItemCollection, (currentSelectionItemEntity, comparedSelectionItemEntity) => new
                {
                    currentSelectionItemEntity,
                    comparedSelectionItemEntity
                }).Where(e => e.currentSelectionItemEntity != e.comparedSelectionItemEntity)
                .Where(e => e.currentSelectionItemEntity.EditedName == e.comparedSelectionItemEntity.EditedName)
                .Select(e => e.currentSelectionItemEntity);

            return result.Any();
        }

        internal static bool CanAddSelectionItemEntity(ObservableCollection<SelectionItemEntityViewModel> selectionItemCollection, string selectionItemToAdd, bool allowChanges)
        {
            // Adding is refused while any existing item has a blank edited name, or when the new
            // text equals an existing name after trimming and upper-casing. For example, an
            // existing " Red" blocks "red ".
            if (selectionItemCollection.Any(selectionItemEntity => string.IsNullOrEmpty(selectionItemEntity.EditedName.Trim()) || selectionItemEntity.EditedName.Trim().ToUpper() == selectionItemToAdd.Trim().ToUpper()))
            {
                return false;
            }
            // New text that is only whitespace is refused as well.
            return allowChanges && selectionItemToAdd.Trim().Length > 0;
        }

        internal static void SaveFieldValuesRecords(DataEntryFieldViewModel dataEntryFieldViewModel)
        {
            if (dataEntryFieldViewModel.SelectionItemList != null)
            {
                SaveFieldValuesRecords(dataEntryFieldViewModel.SelectionItemList);
            }
        }

        internal static void SaveFieldValuesRecords(SelectionItemListViewModel selectionListViewModel)
        {
            foreach (var currentItem in selectionListViewModel.Items)
            {
                // The entity is looked up by the old DisplayName before DisplayName is
                // overwritten. Syncing DisplayName afterwards stops the same rename from being
                // applied again.
                if (currentItem.DisplayName != currentItem.EditedName)
                {
                    selectionListViewModel.SelectionItemList.ByText(currentItem.DisplayName).SetText(currentItem.EditedName);
                    currentItem.DisplayName = currentItem.EditedName;
                }
            }
        }

    }
}
