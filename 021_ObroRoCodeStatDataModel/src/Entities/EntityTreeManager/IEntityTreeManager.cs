/*
 * Declares the manager of an entity tree: it exposes the repository session, a state controller,
 * lock and writable state, and two bool states that each raise a Changing event before they change
 * and a Changed event after.
 */
using System;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CSS.ToolBox.Events;

namespace ObroRo.CodeStatDataModel.Entities.EntityTreeManager
{
    public interface IEntityTreeManager
    {
        event EventHandler<PropertyChangingNonCancelableEventArgs<bool>> IsInitializationAllowedChanging;
        event EventHandler<PropertyChangedEventArgs<bool>> IsInitializationAllowedChanged;
        event EventHandler<PropertyChangingNonCancelableEventArgs<bool>> IsEditingInProgressChanging;
        event EventHandler<PropertyChangedEventArgs<bool>> IsEditingInProgressChanged;

        IRepositorySession RepositorySession { get; }
        IEntityTreeStateController StateController { get; }
        bool IsInitializationAllowed { get; }
        bool IsEditingInProgress  { get; }

        int GetPersistentId(ReferencingEntityId id, bool throwIfNotFound = true);
        /// <summary>
        /// SuspendRuntimeInitialization and StartEditing both return IDisposable, so a caller can
        /// bound each of them with a using block.
        /// </summary>
        IDisposable SuspendRuntimeInitialization();
        IDisposable StartEditing();

        bool IsOpenAsWritable { get; }
        bool IsLockAcquired { get; }
    }
}
