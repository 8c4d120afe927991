/*
 * Exposes a permanent identifier to COM callers as raw bytes, an emptiness flag and a string form.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroRo.SDK.CaseModel
{
    /// <summary>
    /// <see cref="ObroRo.SDK.CaseModel.SdkPermanentId"/>
    /// </summary>
    /// See Also:
    /// <seealso cref="ObroRo.SDK.CaseModel.SdkPermanentId"/>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComVisible(true), Guid("5D550C21-76F0-4425-A140-364A462749C0")]
    public interface ISdkPermanentId
    {
        byte[] GetBytes();
        bool IsEmpty { get; }
        /// <summary>
        /// Declared on the interface so COM clients, which reach only interface members, can get
        /// the string form.
        /// </summary>
        string ToString();
    }
}
