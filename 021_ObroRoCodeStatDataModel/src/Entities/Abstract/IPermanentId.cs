/*
 * Declares a COM-visible, comparable permanent identifier. Its raw bytes are hidden from COM
 * because ReadOnlyCollection<byte> is generic, so COM clients rely on IsEmpty and the explicitly
 * declared ToString.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
    [Guid("01455167-A7AA-4DBF-8746-5F1AFFD81FC6")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPermanentId : IEquatable<IPermanentId>
    {
        [ComVisible(false)]
        ReadOnlyCollection<byte> Bytes { get; }

        bool IsEmpty { get; }
        string ToString();
    }
}
