/*
 * Adapts a data-model entity collection into a sequence of SDK proxies. Enumeration keeps the
 * entities that pass FilterEntity and maps each one through GetProxy. GetProxy creates a proxy on
 * first request and caches it per entity, so later lookups return the same instance. Subclasses
 * may override the filter and index hooks and drop cached proxies with RemoveProxy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ObroRo.CodeStatDataModel.Abstract;

namespace ObroRo.SDK.CaseModel.DataModelProxy
{
    internal abstract class SdkCollectionProxy<TDataModelCollection, TDataModelEntity, TSdkEntity>: ISdkEntity, IEnumerable<TSdkEntity>, IDataModelEntityProvider<TDataModelCollection> 
        where TDataModelCollection: class, IEnumerable<TDataModelEntity>
        where TDataModelEntity: class, IEntity
        where TSdkEntity: class, ISdkEntity
    {
        readonly ISdkEntity _parent;
        readonly TDataModelCollection _collection;
        readonly Func<ISdkEntity, TDataModelEntity, TSdkEntity> _createProxy;
        /// <summary>
        /// Keyed by the entity with the default equality comparer. Entries stay until RemoveProxy
        /// is called, so a proxy lives as long as this collection proxy.
        /// </summary>
        readonly IDictionary<TDataModelEntity, TSdkEntity> _itemProxies;

        protected SdkCollectionProxy(ISdkEntity parent, TDataModelCollection collection, Func<ISdkEntity, TDataModelEntity, TSdkEntity> createProxy)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }
            if (createProxy == null)
            {
                throw new ArgumentNullException("createProxy");
            }
            // The parent is stored without a null check, unlike the collection and the factory.
            this._parent = parent;
            this._collection = collection;
            this._createProxy = createProxy;
            this._itemProxies = new Dictionary<TDataModelEntity, TSdkEntity>();
        }

        protected TDataModelCollection Collection { get { return _collection; } }

        protected virtual bool FilterEntity(TDataModelEntity entity)
        {
            return true;
        }

        /// <summary>
        /// The identity mapping is the default. This class never calls it itself; subclasses that
        /// filter can use it to map an external index to a collection index.
        /// </summary>
        protected virtual int TranslateIndex(int extIndex)
        {
            return extIndex;
        }

        public bool IsChanged
        {
            get
            {
                // Collections that do not implement ITrackableCollection always report unchanged.
                var trackableCollection = _collection as ITrackableCollection<TDataModelEntity>;
                if (trackableCollection == null)
                {
                    return false;
                }
                return trackableCollection.IsChanged();
            }
        }

        [Browsable(false)]
        public ISdkEntity Parent { get { return this._parent; } }

        public virtual bool IsWritable
        {
            get { return false; }
        }

        TDataModelCollection IDataModelEntityProvider<TDataModelCollection>.Entity { get { return this._collection; } }

        #region IEnumerable<TSdkEntity> Members

        public IEnumerator<TSdkEntity> GetEnumerator()
        {
            // The query is deferred, so proxies are created only as the caller advances the
            // enumerator, and the filter is applied again on every enumeration.
            return _collection.Where(FilterEntity).Select(GetProxy).GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        protected TSdkEntity GetProxy(TDataModelEntity item)
        {
            TSdkEntity proxy;
            if (!this._itemProxies.TryGetValue(item, out proxy))
            {
                // The factory gets this collection proxy as the parent, not _parent.
                proxy = this._createProxy(this, item);
                this._itemProxies.Add(item, proxy);
            }
            return proxy;
        }

        /// <summary>
        /// Returns false when no proxy was cached for the item.
        /// </summary>
        protected bool RemoveProxy(TDataModelEntity item)
        {
            return this._itemProxies.Remove(item);
        }
    }
}
