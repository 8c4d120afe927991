using System.Runtime.InteropServices;

namespace ObroRo.SDK.Configuration
{
    /// <summary>
    /// <para>Interface IColorSchemesConfiguration is hosted by ActiveX control belonging to the External.NET control</para>
    /// <para>assembly. It is implemented by the CodeStatDataModel native assembly.</para>
    /// <seealso cref="ObroRo.SDK.Configuration.SdkColorSchemesConfiguration"/>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComVisible(true), Guid("3FC01922-E437-4C65-94BD-ACA0ED4F5B34")]
    public interface IColorSchemesConfiguration
    {
        #region Properties

        /// <summary>
        /// :self-link:`Color scheme used when displaying the data. <cscslcdcolorscheme>`
        /// </summary>
        IColorScheme DisplayColorScheme { get; set; }
        
        /// <summary>
        /// Color scheme used when printing the data.
        /// </summary>
        IColorScheme PrintColorScheme { get; set; }

        /// <summary>
        /// :self-link:`Collection of available color schemes. <cscslccolorschemes>`
        /// </summary>
        IColorSchemeList ColorSchemes { get; }
        #endregion
    }
}
