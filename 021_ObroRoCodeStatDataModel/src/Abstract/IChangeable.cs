/*
 * Declares a COM-visible change-tracking contract: IsChanged reports pending changes and
 * MarkAsSaved clears them, which synchronization's RejectChanges option also relies on. The
 * Changed and ChangedDirect events sit on a separate interface that is hidden from COM.
 */
namespace ObroRo.CodeStatDataModel.Abstract
{
    using System;
    using System.Runtime.InteropServices;
    using ObroRo.CodeStatDataModel.Events;
    //COMVISIBLE : added for documentation purposes
    [Guid("D5F3BBFC-3EFA-492B-B674-A14DC0353669")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IChangeable : IChangeableEvents
    {
        bool IsChanged();

        void MarkAsSaved();
    }

    //COMVISIBLE : added for documentation purposes
    [ComVisible(false)]
    public interface IChangeableEvents
    {
        event EventHandler<ChangedEventArgs> Changed;
        event EventHandler<ChangedEventArgs> ChangedDirect;
    }
}
