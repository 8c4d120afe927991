/*
 * Abstract COM-visible base for entities that binds each instance to the repository session passed
 * to its constructor and exposes it read-only through IEntity.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Abstract
{
    [ComDefaultInterface(typeof (IEntity))]
    [ComVisible(true)]
    [ProgId("RS10v1CsDataModel.Entity")]
    [Guid("E1E4F5E9-51F3-481F-B8B3-461534A7BA4E")]
    [ClassInterface(ClassInterfaceType.None)]
    public abstract class Entity : IEntity
    {
        protected Entity(IRepositorySession repositorySession)
        {
            // A null session is rejected here, so RepositorySession is never null on a constructed
            // entity and cannot be replaced afterwards.
            if (repositorySession == null)
            {
                throw new ArgumentNullException("repositorySession");
            }

            RepositorySession = repositorySession;
        }

        #region Implementation of IEntity
        public IRepositorySession RepositorySession { get; private set; }

        #endregion
    }
}
