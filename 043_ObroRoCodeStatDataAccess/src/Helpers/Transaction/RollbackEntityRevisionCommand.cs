/*
 * Records an entity's revision when it is constructed and puts that value back on Rollback.
 */
using System;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Utils;

namespace ObroRo.CodeStatDataAccess.Helpers.Transaction
{
    internal class RollbackEntityRevisionCommand : IRollbackCommand
    {
        #region Data members

        private readonly IEntityWithRevision _entity;
        private readonly byte[]              _oldRevision;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new <see cref="RollbackEntityRevisionCommand"/> instance.
        /// </summary>
        /// <param name="entity">Entity to rollback</param>
        public RollbackEntityRevisionCommand(IEntityWithRevision entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }

            _entity      = entity;

            // Cloning a byte array copies its contents, so later in-place edits to the entity's
            // revision array do not alter the saved value. A null revision is kept as null.
            _oldRevision = _entity.Revision == null? null: (byte[])_entity.Revision.Clone();
        }

        #endregion

        #region Implementation of IRollbackCommand

        public void Rollback()
        {
            // Assigns the saved snapshot array itself, null included, so one rollback shares that
            // array with the entity.
            _entity.Revision = _oldRevision;
        }

        #endregion
    }
}
