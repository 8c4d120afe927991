using System.Runtime.InteropServices;
using System.Drawing;
using ObroRo.SDK.Types;

namespace ObroRo.SDK.Configuration
{
    /// <summary>
    /// <para>Interface IColorScheme is hosted by ActiveX control belonging to the External.NET control</para>
    /// assembly. It is implemented by the CodeStatDataModel native assembly.
    /// <seealso cref="ObroRo.SDK.Configuration.ColorSchemeConfiguration"/>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComVisible(true), Guid("E182EED6-4D05-4056-8162-B89C9D17B690")]
    public interface IColorScheme
    {
        #region Properties

        /// <summary>
        /// :self-link:`Color scheme name. <cscsccsname>`
        /// </summary>
        string Name { get; set; }		

        /// <summary>
        /// :self-link:`Color of grid. <cscsccsgridcolor>`
        /// </summary>
        Color GridColor { get; set; }		

        /// <summary>
        /// :self-link:`Foreground (text) color. <cscsccsforecolor>`
        /// </summary>
        Color ForeColor { get; set; }			

        /// <summary>
        /// :self-link:`Color of pause indicator. <cscsccspauseindicatorcolor>`
        /// </summary>
        Color PauseIndicatorColor { get; set; }			

        /// <summary>
        /// :self-link:`Color of target zone indicator. <cscscctargetzoneindicatorcolor>`
        /// </summary>
        Color TargetZoneIndicatorColor { get; set; }			
        #endregion

        #region Methods

        /// <summary>
        /// :self-link:`Returns the lead color scheme associated with the specified lead type. <cscsccsgetleadcolorscheme>`
        /// </summary>
        /// <param name="leadType"></param>
        /// <returns></returns>
        ILeadColorScheme GetLeadColorScheme(SdkLeadType leadType);

        #endregion

        #region Properties

        /// <summary>
        /// :self-link:`Collection of lead trace color schemes. <cscsccsleadcolorschemes>`
        /// </summary>
        ILeadColorSchemeList LeadColorSchemes { get; }		
        #endregion
    }
}
