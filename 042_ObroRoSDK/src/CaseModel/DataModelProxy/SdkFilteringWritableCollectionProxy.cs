/*
 * Collection proxy that shows only the entities a filter accepts, mapping each visible (external)
 * index to the entity's position in the underlying collection. The map is an int array built on
 * first use. It is dropped whenever the collection reports a direct add or delete, so the next
 * index lookup or Count rebuilds it from the current contents.
 */
using System;
using System.Linq;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Events;

namespace ObroRo.SDK.CaseModel.DataModelProxy
{
    internal abstract class SdkFilteringWritableCollectionProxy<TDataModelCollection, TDataModelEntity, TSdkEntity>
        : SdkWritableCollectionProxy<TDataModelCollection, TDataModelEntity, TSdkEntity>
        where TDataModelCollection : class, IEntityCollection<TDataModelEntity>, ITrackableCollection<TDataModelEntity>
        where TDataModelEntity : class, IWritableEntity, IEntityWithId
        where TSdkEntity : class, ISdkEntity
    {
        private readonly Func<TDataModelEntity, bool> _filter;
        /// <summary>
        /// Holds the internal positions of accepted entities in order. For entities A, B, C, D
        /// where only B and D pass, it is [1, 3], so external index 1 maps to internal index 3.
        /// Null means it must be rebuilt.
        /// </summary>
        private int[] _extToIntIndexTranslator;

        protected SdkFilteringWritableCollectionProxy(ISdkEntity parent, TDataModelCollection collection, bool isReadOnly, Func<ISdkEntity, TDataModelEntity, TSdkEntity> createProxy, Func<TDataModelEntity, bool> filter)
            : base(parent, collection, isReadOnly, createProxy)
        {
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }

            _filter = filter;
            collection.ItemAddedDirect += collection_OnItemAddedOrDeleted;
            collection.ItemDeletedDirect += collection_OnItemAddedOrDeleted;
        }

        private void collection_OnItemAddedOrDeleted(object sender, EventArgs e)
        {
            _extToIntIndexTranslator = null;
        }

        protected override bool FilterEntity(TDataModelEntity entity)
        {
            return _filter(entity);
        }

        protected override int TranslateIndex(int extIndex)
        {
            // An external index outside the map throws IndexOutOfRangeException from the array
            // access.
            return GetIndexTranslator()[extIndex];
        }

        protected int[] GetIndexTranslator()
        {
            return _extToIntIndexTranslator = _extToIntIndexTranslator ?? CreateIndexTranslator();
        }

        private int[] CreateIndexTranslator()
        {
            return Collection
                .Select((x, i) => new { Item = x, IntIndex = i })
                .Where(p => FilterEntity(p.Item))
                .Select(p => p.IntIndex)
                .ToArray();
        }

        public int Count
        {
            get
            {
                return GetIndexTranslator().Count();
            }
        }
    }
}
