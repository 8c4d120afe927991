/*
 * A display field that offers a list of items, copied into an observable collection that bound
 * views can watch, and looks items up by their text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ObroRo.CodeStat.UI.Controls.EventEdit.ViewModels.FieldsViewModels
{
    public class EnumerableField<TItem> : EventFieldBase<TItem>
    {
        private readonly ObservableCollection<TItem> _items;

        public EnumerableField(
            string fieldName, 
            int maxLength, 
            bool isEditable,
            bool allowSelectItems,
            IEnumerable<TItem> items) 
            : base(fieldName, maxLength, isEditable)
        {
            // A null list is rejected, while an empty one is allowed.
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }            

            _items = new ObservableCollection<TItem>(items);
            AllowSelectItems = allowSelectItems;
        }

        public ObservableCollection<TItem> Items
        {
            get { return _items; }
        }

        public bool AllowSelectItems { get; private set; }

        public TItem FindItem(string itemText)
        {
            if (_items == null)
            {
                return default(TItem);
            }

            // Returns the first item whose ToString equals the text exactly, case included, or the
            // type's default (null for strings) when none matches.
            return _items.FirstOrDefault(x => x.ToString() == itemText);
        }
    }
}
