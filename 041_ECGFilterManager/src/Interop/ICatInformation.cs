using System;
using System.Runtime.InteropServices;

namespace ECGFilterManager.Interop
{
    /// <summary>
    /// The component categories manager's ICatInformation (comcat.h). The methods before
    /// RemoteEnumClassesOfCategories are declared to keep its place in the interface.
    /// </summary>
    [ComImport]
    [Guid("0002E013-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ICatInformation
    {
        void EnumCategories(uint lcid, [MarshalAs(UnmanagedType.IUnknown)] out object ppenumCategoryInfo);

        void GetCategoryDesc(ref Guid rcatid, uint lcid, [MarshalAs(UnmanagedType.LPWStr)] out string pszDesc);

        void RemoteEnumClassesOfCategories(uint cImplemented, ref Guid rgcatidImpl, uint cRequired, ref Guid rgcatidReq, out IEnumGUID ppenumClsid);
    }
}
