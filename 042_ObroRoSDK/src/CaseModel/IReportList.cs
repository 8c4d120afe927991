using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace ObroRo.SDK.CaseModel
{
    /// <summary>
    /// <para>Interface IReportList is hosted by ActiveX control belonging to the External.NET control assembly.</para>
    /// <para>It is implemented by the CodeStatDataModel native assembly.
    /// <seealso cref="ObroRo.SDK.CaseModel.ReportList"/>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComVisible(true), Guid("C47ECC6B-7F5B-4306-B9BA-724435EEAE05")]
    public interface IReportList : IEnumerable<IReport>, System.Collections.IEnumerable, ISdkEntity
    {        
        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>      
        [DispId(-4)]
        new System.Collections.IEnumerator GetEnumerator();
        
        #region Properties

        /// <summary>
        /// :type:`Returns the item specified by its index. <cscoreportlist.Item>`
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        [DispId(0)]
        IReport this[int index] { get; }
        
        /// <summary>
        /// :type:`Count property <cscoreportlist.Count>`
        /// </summary>
        [DispId(1)]
        int Count { get; }
        #endregion
    }
}
