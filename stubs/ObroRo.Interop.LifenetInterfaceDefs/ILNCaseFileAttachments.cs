// Stands in for the interface ILNCaseFileAttachments of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
using System;
using System.Collections;

namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface ILNCaseFileAttachments : IEnumerable
    {
        int Count { get; }
        ILNCaseFileAttachment this[int index] { get; }
        ILNCaseFileAttachment AddEx(string displayedFileName, DateTime fileModificationTime, object stream);
        void RemoveByIndex(int index);
    }
}
