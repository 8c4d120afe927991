/*
 * Defines an enumerable collection of writable entities that can be looked up by referencing id,
 * extended by adding copies, and reduced by deletion.
 */
namespace ObroRo.CodeStatDataModel.Abstract
{
    using System.Collections;
    using System.Collections.Generic;
    using ObroRo.CodeStatDataModel.Entities;
    using ObroRo.CodeStatDataModel.Entities.Structures;

    public interface IEntityCollection<TEntity> : IEnumerable<TEntity> where TEntity: IWritableEntity
    {
        TEntity ById(ReferencingEntityId entityId);
        TEntity AddCopy(TEntity entity);
        void Delete(TEntity item);
    }
}
