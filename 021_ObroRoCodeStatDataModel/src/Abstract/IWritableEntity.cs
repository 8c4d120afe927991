/*
 * Combines repository access, change tracking and disposal into the contract for entities that can
 * be modified. A writable entity also exposes its tree manager, a 64-bit internal revision and
 * controls for its dirty state. Disposed is declared on a separate interface so that it stays off
 * the COM surface, as do the tree manager and the internal revision.
 */
namespace ObroRo.CodeStatDataModel.Abstract
{
    using System;
    using System.Runtime.InteropServices;
    using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
    using ObroRo.CodeStatDataModel.Utils.Attributes;

    //COMVISIBLE : added for documentation purposes
    [Guid("9783339D-4C53-4B85-BB58-A1227048D75C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IWritableEntity : IWritableEntityEvents, IEntity, IChangeable
    {
        [ComVisible(false)]
        [EntityProperty(EntityPropertyCategory.EntityTreeManager)]
        IEntityTreeManager EntityTreeManager { get; }

        [ComVisible(false)]
        [EntityProperty(EntityPropertyCategory.InternalRevision)]
        Int64 InternalRevision { get; }

        [EntityProperty(EntityPropertyCategory.Other)]
        Boolean IsDisposed { get; }

        /// <summary>
        /// ignorePersistentCache defaults to false, so a caller that omits it gets the check that
        /// also takes the persistent cache into account.
        /// </summary>
        Boolean IsEntityDirty(Boolean ignorePersistentCache = false);

        void MarkAsDirty();

        void MarkPersistentCacheAsDirty();
    }

    //COMVISIBLE : added for documentation purposes
    [ComVisible(false)]
    public interface IWritableEntityEvents
    {
        event EventHandler Disposed;
    }
}
