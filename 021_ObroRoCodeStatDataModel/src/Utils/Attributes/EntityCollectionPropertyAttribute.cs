using System;

namespace ObroRo.CodeStatDataModel.Utils.Attributes
{
    // Designates that a property is an entity collection property.
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class EntityCollectionPropertyAttribute : EntityPropertyAttribute
    {
        // Specifies a storage type of the collection's items.
        // This is used to determine whether a collection is empty or not.
        public Type CollectionItemType
        {
            get;
            // Assigned only by the constructor.
            private set;
        }

        // Initializes a new instance of the EntityCollectionPropertyAttribute class with
        // the specified collection item type.
        public EntityCollectionPropertyAttribute(Type collectionItemType)
            : base(EntityPropertyCategory.ChildCollection)
        {
            // The category is always ChildCollection; only the item type differs per property.
            CollectionItemType = collectionItemType;
        }
    }
}
