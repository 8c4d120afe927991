using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace ObroRo.SDK.Integration
{
    /// <summary>
    /// <para>Interface ISdkFileSet is hosted by ActiveX control belonging to the External.NET control assembly.</para>
    /// <para>It is implemented by the SdkIntegration native assembly.</para>
    /// <seealso cref="ObroRo.SDK.Integration.SdkFile"/>
    /// </summary>
    [ComVisible(true), Guid("A1C4875E-8AD4-423B-A482-ABAC183101CE"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISdkFileSet : ISet<ISdkFile>
    {
        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>      
        [DispId(-4)]
        new System.Collections.IEnumerator GetEnumerator();
    }
}
