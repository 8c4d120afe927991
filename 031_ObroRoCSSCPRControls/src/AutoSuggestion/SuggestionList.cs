using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;

namespace ObroRo.CSS.CPRControls.AutoSuggestion
{
    /// <summary>
    /// This class is in internal ObroRo's use. It's just a simple wrapper for ISelectionItem collections
    /// that implements the match target collection to be used with AutoSuggestionHandler.
    /// </summary>
    public class SuggestionList : ISuggestionList
    {
        /// <summary>
        /// Raised when text items are added or removed.
        /// </summary>
        public event EventHandler Changed;

        private readonly ISelectionItemList _items;
        private readonly IEnumerable<string> _itemTextSelector;

        /// <summary>
        /// Only constructor of this class.
        /// </summary>
        /// <param name="items">The actual list containing the text items of this list. This list is not modified
        /// by this class at any time.</param>
        public SuggestionList(ISelectionItemList items)
        {
            // Rejected here so every member can use _items without a null check.
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }
            _items = items;
            // This is a deferred query. Each enumeration reads the item texts anew, so additions
            // and deletions show up without rebuilding.
            _itemTextSelector = from item in _items
                                select item.Text;

            // This handler is never removed, so the item list keeps this wrapper reachable for as
            // long as the item list itself lives.
            _items.Changed += (s, e) => InvokeChanged();
        }

        /// <summary>
        /// Returns text enumerator for these items. Implementation for IEnumerable&gt;string&lt;.
        /// </summary>
        /// <returns>A text enumerator for these items.</returns>
        public IEnumerator<string> GetEnumerator()
        {
            return _itemTextSelector.GetEnumerator();
        }

        /// <summary>
        /// Returns text enumerator for these items. Implementation for IEnumerable.
        /// </summary>
        /// <returns>A text enumerator for these items.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Adds a new text item to the list and its database.
        /// </summary>
        /// <param name="itemText">The text item to be added.</param>
        public void Add(string itemText)
        {
            // No duplicate is created when ByText finds a match; the found entry gets the given
            // text instead.
            var existingItem = _items.ByText(itemText);

            if (existingItem == null)
            {
                _items.CreateNew(itemText);
            }
            else
            {
                existingItem.SetText(itemText);
            }
        }

        /// <summary>
        /// Deletes the whole text item list and the respective records associated with it in the database.
        /// </summary>
        public void Clear()
        {
            // Walks a copy, so the deletions cannot disturb the enumeration.
            foreach (var item in _items.ToArray())
            {
                _items.Delete(item);
            }
        }

        /// <summary>
        /// Checks if the given text item belongs to this list.
        /// </summary>
        /// <param name="item">The text item to check.</param>
        /// <returns>True if the item is included in this list.</returns>
        public bool Contains(string item)
        {
            return _items.ContainsItem(item);
        }

        /// <summary>
        /// Copies the list into the given array.
        /// </summary>
        /// <param name="array">The destination array.</param>
        /// <param name="arrayIndex">The starting index fromwhere items are copied to the array.</param>
        public void CopyTo(string[] array, int arrayIndex)
        {
            // Materializes the current texts first. A destination too small from arrayIndex on
            // makes Array.CopyTo throw.
            _itemTextSelector.ToArray().CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Deletes the given text item from this list and its respective records in the database.
        /// </summary>
        /// <param name="itemText">The item to be deleted.</param>
        /// <returns>True if the text item was found and was deleted. False otherwise.</returns>
        public bool Remove(string itemText)
        {
            var textItem = _items.ByText(itemText);

            if (textItem != null)
            {
                _items.Delete(textItem);

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Item count.
        /// </summary>
        public int Count
        {
            get
            {
                return _items.Count;
            }
        }

        /// <summary>
        /// True if the underlying item list is not writable.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return !_items.IsWritable;
            }
        }

        /// <summary>
        /// Commit all pending additions and deletions to the database. Should only be used in detached
        /// lists.
        /// </summary>
        public void SaveChanges()
        {
            // Synchronizes the whole category of this list, not only the items touched through
            // this wrapper.
            _items.RepositorySession.ConfigurationAccessor.SynchronizeSelectionItemList(_items.Category, SynchronizationOptions.Default);
        }

        /// <summary>
        /// Raise the Changed event.
        /// </summary>
        public void InvokeChanged()
        {
            // The local copy means a handler removed in the meantime cannot cause a null call.
            var handler = Changed;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
