using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

namespace ObroRo.SDK.Configuration
{
    /// <summary>
    /// <para>Interface IColorSchemeList is hosted by ActiveX control belonging to the External.NET control</para>
    /// <para>assembly. It is implemented by the CodeStatDataModel native assembly.</para>
    /// <seealso cref="ObroRo.SDK.Configuration.ColorSchemeList"/>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [ComVisible(true), Guid("0F5D6906-33D1-4551-93EB-A75F29E32038"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IColorSchemeList : IEnumerable<IColorScheme>, System.Collections.IEnumerable
    {
        #region Methods
        /// <summary>
        /// :self-link:`Creates and adds a new color scheme with the specified name. <cscscladdnew>`
        /// </summary>
        /// <param name="schemeName"></param>
        /// <returns></returns>
        IColorScheme AddNew(string schemeName);

        /// <summary>
        /// :self-link:`Removes a color scheme from the list. <cscslremove>`
        /// </summary>
        /// <param name="colorScheme"></param>
        /// <returns></returns>
        bool Remove(IColorScheme colorScheme);

        /// <summary>
        /// :self-link:`Returns a bool indicating whether the list of color schemes contains a color scheme with the
        /// specified name. <cscslexists>`
        /// </summary>
        /// <param name="schemeName"></param>
        /// <returns></returns>
        bool Exists(string schemeName);
        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>      
        [DispId(-4)]
        new System.Collections.IEnumerator GetEnumerator();
        #endregion

        #region Properties

        /// <summary>
        /// :type:`Count property <cscslcount>`
        /// </summary>
        [DispId(1)]
        int Count { get; }

        /// <summary>
        /// :type:`Returns the item specified by its index. <cscslitem>`
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        [DispId(0)]
        IColorScheme this[int index] { get; }
        #endregion

        #region Methods

        /// <summary>
        /// :self-link:`Returns a color scheme for the specified name. <cscslgetcolorscheme>`
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        IColorScheme GetColorScheme(string name);

        /// <summary>
        /// :self-link:`Returns a value that indicates whether the color scheme can be deleted. <cscslcanremove>`
        /// </summary>
        /// <param name="colorScheme"></param>
        /// <returns></returns>
        bool CanRemove(IColorScheme colorScheme);
        #endregion
    }
}
