using System;
using System.Runtime.InteropServices;

namespace ECGFilterManager.Interop
{
    /// <summary>
    /// The GUID enumerator (IEnumGUID) that ICatInformation hands back.
    /// </summary>
    [ComImport]
    [Guid("0002E000-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IEnumGUID
    {
        void Next(uint celt, out Guid rgelt, out uint pceltFetched);
    }
}
