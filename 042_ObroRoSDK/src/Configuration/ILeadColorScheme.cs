using System.Runtime.InteropServices;
using ObroRo.SDK.Types;
using System.Drawing;

namespace ObroRo.SDK.Configuration
{
    /// <summary>
    /// <para>Interface ILeadColorScheme is hosted by ActiveX control belonging to the External.NET control</para>
    /// assembly. It is implemented by the CodeStatDataModel native assembly.
    /// <seealso cref="ObroRo.SDK.Configuration.LeadColorSchemeConfiguration"/>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [ComVisible(true), Guid("DEFD4DCC-2824-48E9-B579-17D48C0521B5"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ILeadColorScheme
    {
        #region Properties

        /// <summary>
        /// :self-link:`The lead to this configuration. <cscsccplctleadtype>`
        /// </summary>
        SdkLeadType LeadType { get; }		

        /// <summary>
        /// :self-link:`The color used for the trace. <cscsccplcttracecolor>`
        /// </summary>
        Color TraceColor { get; set; }			

        /// <summary>
        /// :self-link:`The width used for the trace. <cscsccplcttracewidth>`
        /// </summary>
        int TraceWidth { get; set; }			

        /// <summary>
        /// :self-link:`The maximum width that can be used for the trace. <cscsccplctmaxtracewidth>`
        /// </summary>
        int MaxTraceWidth { get; }			

        /// <summary>
        /// :self-link:`The minimum width that can be used for the trace. <cscsccplctmintracewidth>`
        /// </summary>
        int MinTraceWidth { get; }
        #endregion
    }
}
