using System.Collections.Generic;
using System.Runtime.InteropServices;
using ObroRo.SDK.Types;

namespace ObroRo.SDK.Configuration
{
    /// <summary>
    /// <para>Interface ILeadColorSchemeList is the collection of lead trace color schemes.</para>
    /// <para>It is implemented by the CodeStatDataModel native assembly.</para>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [Guid("04344344-164F-4B48-951C-01EE1245ACCF"), ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ILeadColorSchemeList : IEnumerable<ILeadColorScheme>, System.Collections.IEnumerable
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
        ILeadColorScheme this[int index] { get; }
        #endregion

        #region Methods

        /// <summary>
        /// Returns the lead color scheme associated with the specified lead type.
        /// </summary>
        /// <param name="leadType"></param>
        /// <returns></returns>
        ILeadColorScheme GetLeadColorScheme(SdkLeadType leadType);
        #endregion
    }
}
