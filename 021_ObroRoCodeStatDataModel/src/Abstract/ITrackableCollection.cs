using System;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CodeStatDataModel.Events;

namespace ObroRo.CodeStatDataModel.Abstract
{
    /// <summary>
    /// Stores the collection of items and allows to monitor modifications done to its items by listening to <see cref="ITrackableCollection{TItem}"/> events.
    /// </summary>
    //COMVISIBLE : added for documentation purposes
    [Guid("97189C54-B610-404B-A31B-07C1D0976D14")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ITrackableCollection : IChangeable
    {
        IRepositorySession RepositorySession { get; }

        /// <summary>
        /// Hidden from COM like the other tree manager members.
        /// </summary>
        [ComVisible(false)]
        IEntityTreeManager EntityTreeManager { get; }

        bool IsWritable { get; }

        /// <summary>
        /// These flags give COM clients a yes/no check, because the AddedItems and DeletedItems
        /// lists are hidden from COM.
        /// </summary>
        bool HasAddedItems { get;}

        bool HasDeletedItems { get; }
    }
}
