using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace ObroRo.SDK.CaseModel
{
    /// <summary>
    /// <para>Interface IIncidentEventList is hosted by ActiveX control belonging to the External.NET control</para>
    /// assembly. It is implemented by the CodeStatDataModel native assembly.
    /// <seealso cref="ObroRo.SDK.CaseModel.IncidentEventList"/>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [ComVisible(true), Guid("FCE1459A-58FF-4534-9F70-D76C56FF02D1"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IIncidentEventList : IEnumerable<IIncidentEvent>, System.Collections.IEnumerable, ISdkEntity
    {
        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>      
        [DispId(-4)]
        new System.Collections.IEnumerator GetEnumerator();
        #region Properties

        /// <summary>
        /// :type:`Returns the item specified by its index. <cscoincidenteventlist.Item>`
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        [DispId(0)]
        IIncidentEvent this[int index] { get; }
        
        /// <summary>
        /// :type:`Count property <cscoincidenteventlist.Count>`
        /// </summary>
        [DispId(1)]
        int Count { get; }
        #endregion
    }
}
