using System.Runtime.InteropServices;


namespace ObroRo.SDK.Configuration
{
    /// <summary>
    /// <para>Interface IConfiguration is hosted by ActiveX control belonging to the External.NET control</para>
    /// <para>assembly. It is implemented by the CodeStatDataModel native assembly.</para>
    /// <seealso cref="ObroRo.SDK.Configuration.Configuration"/>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComVisible(true), Guid("52547AC9-1628-40FE-907E-FF614CA1A75A")]
    public interface IConfiguration
    {
        #region Properties
        
        /// <summary>
        /// :self-link:`SDK configuration. <cscscsdkconfiguration>`
        /// </summary>
        ISdkConfiguration SdkConfiguration { get; }

        /// <summary>
        /// :self-link:`CodeStat configuration. <cscscodestatconfiguration>`
        /// </summary>
        ICodeStatConfiguration CodeStatConfiguration { get; }

        /// <summary>
        /// :self-link:`CaseView configuration. <cscscsviewconfiguration>`
        /// </summary>
        ICaseViewConfiguration CaseViewConfiguration { get; }

        /// <summary>
        /// :self-link:`Indicates whether CodeStat is installed and its advanced features (Custom PDF customization)
        /// available. <cscscconfigurationiscodestatinstalled>`
        /// </summary>
        bool IsCodeStatInstalled { get; }
        #endregion
    }
}
