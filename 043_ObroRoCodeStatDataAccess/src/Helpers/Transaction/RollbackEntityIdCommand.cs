using System;
using ObroRo.CodeStatDataModel.Abstract;

namespace ObroRo.CodeStatDataAccess.Helpers.Transaction
{
    internal class RollbackEntityIdCommand : IRollbackCommand
    {
        #region Data members

        private readonly IEntityWithId _entity;
        private readonly Int32         _oldPersistentId;

        #endregion

        #region Constructors

        /// <exception cref="ArgumentNullException">
        /// <paramref name="entity" /> is a null reference (Nothing in Visual Basic).
        /// </exception>
        public RollbackEntityIdCommand(IEntityWithId entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }

            _entity        = entity;
            // Captured at construction, so create the command before a new persistent id is
            // assigned. Rollback then restores the earlier id, such as the empty id of an unsaved
            // entity.
            _oldPersistentId = _entity.Id.Persistent;
        }

        #endregion

        #region Implementation of IRollbackCommand

        public void Rollback()
        {
            // An unchanged id (of a refused delete or update) is left alone: a deleted entity's id is
            // no longer mapped, and setting it again would fail.
            if (_entity.Id.Persistent != _oldPersistentId)
            {
                _entity.SetPersistentId(_oldPersistentId);
            }
        }

        #endregion
    }
}
