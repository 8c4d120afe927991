/*
 * Deletes an SDK item through its underlying entity. It throws if the collection is read-only, and
 * returns false when the item exposes no entity of this type or no entity with that Id is in the
 * collection. Otherwise it deletes the entity, then removes its proxy.
 */
using ObroRo.CodeStatDataModel.Abstract;

namespace ObroRo.SDK.CaseModel.DataModelProxy
{
    partial class SdkWritableCollectionProxy<TDataModelCollection, TDataModelEntity, TSdkEntity>
    {
        public bool Delete(TSdkEntity item)
        {
            EnsureWritable();

            var sdkEntityProvider = item as IDataModelEntityProvider<TDataModelEntity>;
            if (sdkEntityProvider == null)
            {
                return false;
            }

            var container = Collection;

            if ( container.ById(sdkEntityProvider.Entity.Id) == null)
            {
                return false;
            }

            container.Delete(sdkEntityProvider.Entity);
            RemoveProxy(sdkEntityProvider.Entity);
            return true;
        }
    }
}
