using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Events;
using ObroRo.CodeStatDataModel.Utils.Exceptions;

namespace ObroRo.CodeStatDataModel.Entities.ConfigurationEntities
{
    /// <summary>
    ///   Represents list of the selection items.
    /// </summary>
    [ProgId("RS10v1CsDataModel.SelectionItemList")]
    [Guid("9CAC3F60-1303-42E4-8F7B-0763B0B2E4E9")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(ISelectionItemList))]
    public class SelectionItemList : TrackableKeyedEntityList<string, ISelectionItemEntity>, ISelectionItemList
    {
        /// <summary>
        /// Keys are item texts compared case-insensitively, so "Red" and "red" collide.
        /// OnItemTextChanging uses the same comparer.
        /// </summary>
        private static readonly IEqualityComparer<string> KeyComparer = StringComparer.InvariantCultureIgnoreCase;
        private readonly SelectionItemCategory _category;

        /// <summary>
        /// Initializes a new instance of <see cref="SelectionItemList"/> class.
        /// </summary>
        public SelectionItemList(IEntityTreeManager entityTreeManager, SelectionItemCategory category)
            : base(entityTreeManager, item => item.Text, KeyComparer)
        {
            // Every list belongs to one concrete category, and None is rejected.
            if (category == SelectionItemCategory.None) throw new ArgumentOutOfRangeException("category");

            _category = category;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="SelectionItemList" /> class
        /// from <see cref="IDataReader" />.
        /// </summary>
        public SelectionItemList(IEntityTreeManager entityTreeManager, SelectionItemCategory category, IDataReader dataReader)
            : this(entityTreeManager, category)
        {
            if (dataReader == null) throw new ArgumentNullException("dataReader");

            while (dataReader.Read())
            {
                // Each row becomes an item without marking the list as changed, so a freshly
                // loaded list starts with no pending changes.
                ForceAddWithoutMarkingAsChanged(new SelectionItemEntity(EntityTreeManager, dataReader));
            }
        }

        /// <summary>
        /// Reloads list from <see cref="IDataReader" />.
        /// </summary>
        public void Reload(IDataReader dataReader)
        {
            if (dataReader == null) throw new ArgumentNullException("dataReader");

            // Erase, MarkAsSaved and the reload run in one StartEditing scope. The using block
            // ends that scope even if reading throws.
            using (EntityTreeManager.StartEditing())
            {
                Erase(x => true);
                // MarkAsSaved runs after the erase and before any row is added, so the erase
                // happens before the saved state is taken and the reloaded items are added
                // unmarked.
                MarkAsSaved();

                while (dataReader.Read())
                {
                    ForceAddWithoutMarkingAsChanged(new SelectionItemEntity(EntityTreeManager, dataReader));
                }
            }
        }

        /// <summary>
        ///   Gets category of this selection item list.
        /// </summary>
        public SelectionItemCategory Category
        {
            get { return _category; }
        }

        /// <summary>
        /// Gets <see cref="ISelectionItemEntity"/> by <see cref="ReferencingEntityId"/>.
        /// </summary>
        public ISelectionItemEntity ById(ReferencingEntityId entityId)
        {
            // This is a linear scan and returns null when no Id matches.
            return this.FirstOrDefault(entity => entity.Id == entityId);
        }

        /// <summary>
        /// Gets <see cref="ISelectionItemEntity"/> by <paramref name="index"/>.
        /// </summary>
        public ISelectionItemEntity ByIndex(int index)
        {
            // This is a linear scan. A negative or too-large index makes Single throw
            // InvalidOperationException instead of returning null.
            return this.Where((item, i) => i == index).Single();
        }

        /// <summary>
        /// Gets <see cref="ISelectionItemEntity"/> by <paramref name="text"/>
        /// or <c>null</c> when not found.
        /// </summary>
        public ISelectionItemEntity ByText(string text)
        {
            ISelectionItemEntity selectionItemEntity;
            // The text is trimmed and matched case-insensitively, so " Red " finds "red". A
            // missing text yields null, and null text throws on Trim.
            TryGetValue(text.Trim(), out selectionItemEntity);
            return selectionItemEntity;
        }

        /// <summary>
        /// Checks whether list contains item with text <paramref name="itemText"/>.
        /// </summary>
        public bool ContainsItem(string itemText)
        {
            return ContainsKey(itemText.Trim());
        }

        /// <summary>
        /// If item does't exist, creates if in list and sets it's text to <paramref name="itemText"/>
        /// </summary>
        public ISelectionItemEntity GetExistingOrCreateNew(string itemText)
        {
            // The text is trimmed once, so the lookup and the creation use the same key.
            itemText = itemText.Trim();
            return ByText(itemText) ?? CreateNew(itemText);
        }

        /// <summary>
        /// Creates new list item, appends it to the list and returns reference
        /// to its instance.
        /// </summary>
        public ISelectionItemEntity CreateNew(string itemText)
        {
            // The item is always created removable, marked dirty and added. This method returns
            // newItem itself, while CreateNewEx returns Add's result.
            var newItem = new SelectionItemEntity(EntityTreeManager, Category, itemText.Trim(), NonRemovableSelectionItemId.None);

            newItem.MarkAsDirty();
            Add(newItem);

            return newItem;
        }

        /// <summary>
        /// Creates new list item that can be non-removable, appends it to the list and returns reference
        /// to its instance.
        /// </summary>
        public ISelectionItemEntity CreateNewEx(string itemText, NonRemovableSelectionItemId nonRemovableItemId)
        {
            var newItem = new SelectionItemEntity(EntityTreeManager, Category, itemText.Trim(), nonRemovableItemId);

            newItem.MarkAsDirty();
            
            return Add(newItem);
        }

        /// <summary>
        /// Appends copy of item <paramref name="entity"/> to the current list and returns reference to the copy.
        /// </summary>
        public ISelectionItemEntity AddCopy(ISelectionItemEntity entity, bool addAsRemovable)
        {
            // A category mismatch throws before any copy is made.
            if (entity.Category != Category)
            {
                throw new DataModelException(Resources.NonLocalizableStrings.SelectionItemCategoryDoesNotMatchListCategory);
            }

            return Add(entity.CreateCopy(EntityTreeManager, addAsRemovable));
        }

        /// <summary>
        /// Appends copy of item <paramref name="entity"/> to the current list and returns reference to the copy.
        /// </summary>
        public ISelectionItemEntity AddCopy(ISelectionItemEntity entity)
        {
            // Copies added through this overload use addAsRemovable false.
            return AddCopy(entity, false);
        }

        /// <summary>
        /// Creates copy of the current list on given entity tree manager.
        /// </summary>
        public ISelectionItemList CopyItems(IEntityTreeManager entityTreeManagerForCopy)
        {
            // The copy keeps this category but lives on the given tree manager. Every item is
            // copied with addAsRemovable false, whatever the original allowed.
            var copyList = new SelectionItemList(entityTreeManagerForCopy, Category);
            copyList.AddRange(this.Select(item => item.CreateCopy(entityTreeManagerForCopy, false)));
            return copyList;
        }

        private void OnItemTextChanging(object sender, EntityPropertyChangingEventArgs<string> args)
        {
            // A case-only rename such as "red" to "Red" keeps the same key. Without this early
            // return, the item would find itself as a duplicate and the rename would be cancelled.
            if (KeyComparer.Equals(args.OldValue, args.NewValue))
                return;

            // A rename to text already in the list is cancelled with a reason. Otherwise the key
            // is moved to the new text so lookups keep finding the item.
            if (ContainsKey(args.NewValue))
            {
                args.Cancel = true;
                args.CancellationReason =
                    string.Format(CultureInfo.InvariantCulture,
                                  Resources.NonLocalizableStrings.ItemTextChangeCausesDuplicationFormatString,
                                  args.OldValue, args.NewValue);
            }
            else
            {
                UpdateItemKey(args.OldValue, args.NewValue, (ISelectionItemEntity) sender);
            }
        }

        /// <summary>
        /// Called after new <paramref name="item"/> has been added to the list.
        /// </summary>
        protected override void OnItemAdded(ISelectionItemEntity item)
        {
            // Each added item must be subscribed so its renames keep the keys in sync.
            item.TextChangingDirect += OnItemTextChanging;
        }

        /// <summary>
        /// Called after <paramref name="item"/> has been removed from the list.
        /// </summary>
        protected override void OnItemDeleted(ISelectionItemEntity item)
        {
            // Unsubscribing keeps a removed item from changing this list's keys or cancelling its
            // own renames.
            item.TextChangingDirect -= OnItemTextChanging;
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection of <see cref="T:ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract.ISelectionItemEntity"/>.
        /// </summary>
        /// <returns>
        /// An enumerator that can be used to iterate through the collection.
        /// </returns>
        /// <filterpriority>1</filterpriority>
        IEnumerator ISelectionItemList.GetEnumerator()
        {
            // COM clients see ISelectionItemList, so this forwards to the typed enumerator for
            // them.
            return GetEnumerator();
        }
    }
}
