using System;
using System.Data;
using System.Diagnostics;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CodeStatDataModel.Events;
using ObroRo.CodeStatDataModel.Resources;
using System.Globalization;
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.ConfigurationEntities
{
    /// <summary>
    /// A value in the list of selectable values.
    /// </summary>
    [DebuggerDisplay("{Text}")]
    [ProgId("RS10v1CsDataModel.SelectionItemEntity")]
    [ComDefaultInterface(typeof(ISelectionItemEntity))]
    [ComVisible(true)]
    [Guid("9F013B19-039E-4806-AAAB-07432D7A5EE7")]
    [ClassInterface(ClassInterfaceType.None)]
    public class SelectionItemEntity : RootEntity, ISelectionItemEntity
    {
        /// <summary>
        /// The EntityScopeId needed for ids by persistent id or runtime only
        /// </summary>
        internal static readonly EntityIdScopeId EntityIdScopeId = new EntityIdScopeId();

        #region Properties

        private readonly SelectionItemCategory _category;

        /// <summary>
        /// Gets the category of the selection item.
        /// </summary>
        /// <value>The category of selection item wheter it be ethnicity or location etc.</value>
        public SelectionItemCategory Category
        {
            get { return _category; }
        }

        private string _text = String.Empty;

        /// <summary>
        /// Gets the the text describing this item.
        /// </summary>
        /// <value>The item's text</value>
        public string Text
        {
            get { return _text; }
        }

        /// <summary>
        /// Changes the text of the item.
        /// </summary>
        /// <param name="newText">The new text.</param>
        /// <exception cref="DataModelException">New text value canbot be empty.</exception>
        /// <exception cref="DataModelException">The item's text change has been canceled. See the exception's message for details.</exception>
        public void SetText(String newText)
        {
            // Null becomes empty and surrounding whitespace is dropped, so " Asian " equals a
            // stored "Asian" below, and text that is all blanks fails the empty check.
            newText = newText == null ? String.Empty : newText.Trim();

            // Unchanged text returns before validation and before the event, so no handler runs
            // and the entity is not marked dirty.
            if (newText == _text)
            {
                return; // nothing to do
            }

            // Empty text is rejected only after the equality test, so setting an item to its
            // current text never throws.
            if (newText.Length == 0)
            {
                throw new DataModelException(NonLocalizableStrings.SelectionItemTextCannotBeEmpty);
            }

            // Handlers get the old value and the trimmed new value. If one cancels, the method
            // throws and neither the text nor the dirty flag changes.
            var changingEventArgs = new EntityPropertyChangingEventArgs<String>(_text, newText);
            OnTextChanging(changingEventArgs);
            if (changingEventArgs.Cancel)
            {
                throw new DataModelException(
                    String.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.ItemTextChangingWasCanceledFormatString,
                    changingEventArgs.CancellationReason));
            }

            // The text is stored only after the empty check and all handlers have passed. Marking
            // the entity dirty flags it for saving.
            _text = newText;
            MarkAsDirty();
        }


        private readonly NonRemovableSelectionItemId _nonRemovableItemId;

        /// <summary>
        /// Gets the non-removable Item id or NonRemovableSelectionItemId.None if the item can be removed.
        /// </summary>
        /// <value>The either non-removable item id or <see cref="NonRemovableSelectionItemId.None"/> if
        /// the item can be removed.</value>
        public NonRemovableSelectionItemId NonRemovableItemId
        {
            get { return _nonRemovableItemId; }
        }


        private readonly Boolean _isUsed;

        /// <summary>
        /// Gets the a value indicating whether this instance is removable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is removable; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsRemovable
        {
            // Both conditions must hold: no stored case may use the item, and it must have no
            // built-in id. A new item or a copy always starts unused, so only its built-in id can
            // block removal.
            get { return !_isUsed && _nonRemovableItemId == NonRemovableSelectionItemId.None; }
        }

        private EntityId _selectionItemId = EntityId.Empty;

        /// <summary>
        /// Gets or sets the selection item id.
        /// </summary>
        /// <value>The selection item id.</value>
        /// <exception cref="DataModelException">The id has been already set or tree is read-only.</exception>
        public EntityId Id
        {
            get { return _selectionItemId; }
            set { ChangeId(EntityIdScopeId, ref _selectionItemId, value); }
        }

        /// <summary>
        /// Sets the persistent id.
        /// </summary>
        /// <param name="persistentId">The persistent id.</param>
        /// <exception cref="DataModelException">The id has been already set or tree is read-only.</exception>
        public void SetPersistentId(Int32 persistentId)
        {
            ChangePersistentId(EntityIdScopeId, ref _selectionItemId, persistentId);
        }

        /// <summary>
        /// Generates a new id for this instance.
        /// </summary>
        /// <exception cref="DataModelException">The object already has an id which mustn't be changed.</exception>
        public void GenerateNewId()
        {
            GenerateNewId(EntityIdScopeId, ref _selectionItemId);
        }

        /// <summary>
        /// Gets or sets the entity's revision.
        /// </summary>
        /// <value>
        /// The revision.
        /// </value>
        public byte[] Revision { get; set; }

        #endregion
        #region Public methods

        /// <summary>
        /// Changing the direct event of the text
        /// </summary>
        public event EventHandler<EntityPropertyChangingEventArgs<String>> TextChangingDirect;

        /// <summary>
        /// Raises the <see cref="TextChangingDirect"/> event.
        /// </summary>
        /// <param name="e">The <see cref="ObroRo.CodeStatDataModel.Events.EntityPropertyChangingEventArgs&lt;System.String&gt;"/> instance containing the event data.</param>
        private void OnTextChanging(EntityPropertyChangingEventArgs<String> e)
        {
            // The delegate is copied to a local first, so a handler that unsubscribes between the
            // null check and the call cannot cause a null invocation.
            EventHandler<EntityPropertyChangingEventArgs<String>> handler = TextChangingDirect;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Creates the copy.
        /// </summary>
        /// <param name="entityTreeManagerForCopy">The entity tree manager for copy.</param>
        /// <param name="createRemovableCopy">if set to <c>true</c> [create removable copy].</param>
        /// <returns></returns>
        public ISelectionItemEntity CreateCopy(IEntityTreeManager entityTreeManagerForCopy, Boolean createRemovableCopy)
        {
            // A removable copy drops the built-in id. Because the copy is also unused, its
            // IsRemovable becomes true.
            var id = createRemovableCopy ? NonRemovableSelectionItemId.None : _nonRemovableItemId;
            // The constructor generates a new id, which the next statement replaces.
            SelectionItemEntity entity = new SelectionItemEntity(entityTreeManagerForCopy, _category, _text, id);

            // Give correct runtime-only id for copied item
            entity._selectionItemId = _selectionItemId.ToRuntimeOnlyId();

            // New copied entity has never been saved to database
            entity.MarkAsDirty();
            return entity;
        }
        #endregion

        #region .ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionItemEntity"/> class.
        /// </summary>
        /// <param name="entityTreeManager">The entity tree manager.</param>
        /// <param name="category">The category.</param>
        /// <param name="itemText">The item text.</param>
        /// <param name="nonRemovableItemId">The non-removable item id.</param>
        public SelectionItemEntity(
            IEntityTreeManager entityTreeManager,
            SelectionItemCategory category,
            String itemText,
            NonRemovableSelectionItemId nonRemovableItemId = Enumerations.NonRemovableSelectionItemId.None)
            : base(entityTreeManager)
        {
            // Selection items may not belong to the EventData category.
            if (category == SelectionItemCategory.EventData)
            {
                throw new ArgumentOutOfRangeException("category");
            }

            if (itemText == null)
            {
                throw new ArgumentNullException("itemText");
            }

            // Every new item gets a generated id. The data-record constructor replaces it
            // afterwards with the stored id.
            GenerateNewId();
            itemText = itemText.Trim();
            if (itemText.Length == 0)
            {
                throw new DataModelException(NonLocalizableStrings.SelectionItemTextCannotBeEmpty);
            }

            // A new item starts with an empty revision because it has never been saved. The
            // data-record constructor overwrites it with the stored value.
            Revision = new Byte[0];
            _category = category;
            _text = itemText;
            _nonRemovableItemId = nonRemovableItemId;
            _isUsed = false; // a newly created item is never used
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionItemEntity"/> class.
        /// This construtor is meant for use by the EntityFactories to create an Entity instance from stored data.
        /// </summary>
        /// <param name="entityTreeManager">The entity tree manager.</param>
        /// <param name="dataRecord">The data record.</param>
        public SelectionItemEntity(IEntityTreeManager entityTreeManager, IDataRecord dataRecord)
            : this(
                entityTreeManager,
                (SelectionItemCategory)dataRecord["SelectionItemCategoryID"],
                ((String)dataRecord["Text"]).Trim(),
                DataFieldHelper.GetNullableDataField(dataRecord["NonRemovableItemID"],
                NonRemovableSelectionItemId.None)
                )
        {
            // This runs after the chained constructor, so the stored SelectionItemID replaces the
            // generated id. Every column is cast directly except NonRemovableItemID, which falls
            // back to None when null. A database null in any other column makes the cast throw.
            _selectionItemId = EntityTreeManager.StateController.GetEntityId(EntityIdScopeId, (Int32) dataRecord["SelectionItemID"]);
            // Readonly fields can still be assigned in a constructor, so the stored usage flag
            // replaces the false set by the chained constructor.
            _isUsed = (Boolean)dataRecord["IsUsed"];
            // The stored revision replaces the empty array set for new items.
            Revision = (Byte[])dataRecord["Revision"];
        }
        #endregion

    }
}
