using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ObroRo.SDK.Configuration
{
    /// <summary>
    /// <para>Interface IPortInfoList is the collection of communication ports.</para>
    /// <para>It is implemented by the CodeStatDataModel native assembly.</para>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [ComVisible(true), Guid("432B13CF-7F53-4F5F-963B-6010AC5F40E6"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPortInfoList : IEnumerable<IPortInfo>, System.Collections.IEnumerable
    {
        #region Properties

        /// <summary>
        /// Count property.
        /// </summary>
        [DispId(1)]
        int Count { get; }
        #endregion

        #region Methods

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        [DispId(-4)]
        new System.Collections.IEnumerator GetEnumerator();
        #endregion

        #region Properties

        /// <summary>
        /// Returns the item specified by its index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        [DispId(0)]
        IPortInfo this[int index] { get; }
        #endregion

        #region Methods

        /// <summary>
        /// Refreshes the list of ports.
        /// </summary>
        void Refresh();
        #endregion
    }
}
