/*
 * Declares the write side of an entity tree's state: mapping persistent ids to EntityId values per
 * scope, reporting id release and change, and setting the writable and lock flags that
 * IEntityTreeManager only reads.
 */
using ObroRo.CodeStatDataModel.Entities.Structures;

namespace ObroRo.CodeStatDataModel.Entities.EntityTreeManager
{
    public interface IEntityTreeStateController
    {
        EntityEventManager EventManager { get; }
        EntityId GetEntityId(EntityIdScopeId entityIdScopeId, int persistentId);
        void OnEntityIdReleased(EntityId id);
        void OnEntityIdChanged(EntityIdScopeId entityIdScopeId, EntityId oldId, EntityId newId);
        void SetIsOpenAsWritable(bool isWritable);
        void SetIsLockAcquired(bool isLockAcquired);
    }
}
