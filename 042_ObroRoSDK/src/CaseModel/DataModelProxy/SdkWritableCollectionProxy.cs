/*
 * Adds a read-only flag to the collection proxy. IsWritable is true only when this collection is
 * not read-only and its parent, if any, is writable. EnsureWritable is called before changes such
 * as Delete and throws InvalidOperationException.
 */
using System;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.SDK.Resources;

namespace ObroRo.SDK.CaseModel.DataModelProxy
{
    internal abstract partial class SdkWritableCollectionProxy<TDataModelCollection, TDataModelEntity, TSdkEntity>
        : SdkCollectionProxy<TDataModelCollection, TDataModelEntity, TSdkEntity>
        where TDataModelCollection : class, IEntityCollection<TDataModelEntity>
        where TDataModelEntity : class, IWritableEntity, IEntityWithId
        where TSdkEntity : class, ISdkEntity
    {
        private readonly bool _isReadOnly;

        protected SdkWritableCollectionProxy(ISdkEntity parent, TDataModelCollection collection, bool isReadOnly, Func<ISdkEntity, TDataModelEntity, TSdkEntity> createProxy)
            : base(parent, collection, createProxy)
        {
            _isReadOnly = isReadOnly;
        }

        public override bool IsWritable
        {
            get
            {
                return !_isReadOnly && (Parent == null || Parent.IsWritable);
            }
        }

        protected void EnsureWritable()
        {
            // Only this collection's own flag is consulted here, unlike IsWritable.
            if (_isReadOnly)
            {
                throw new InvalidOperationException(NonLocalizableStrings.CollectionIsReadOnly);
            }
        }
    }
}
