// Stands in for the interface ILNCaseFileAttachment of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
using System;

namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface ILNCaseFileAttachment
    {
        void Write(string fileName);
        string Note { get; set; }
        string Name { get; }
        int Size { get; }
        DateTime LastModified { get; }
    }
}
