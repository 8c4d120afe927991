using System;
using System.Runtime.InteropServices;
using ObroRo.SDK.Types;


namespace ObroRo.SDK.Configuration
{
    /// <summary>
    /// <para>Interface ICaseViewConfiguration is hosted by ActiveX control belonging to the External.NET control</para>
    /// <para>assembly. It is implemented by the CodeStatDataModel native assembly.</para>
    /// <seealso cref="ObroRo.SDK.Configuration.CaseViewConfiguration"/>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [ComVisible(true), Guid("0AB88DA7-30F5-4351-84A6-57483AE38A28"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICaseViewConfiguration
    {
        #region Properties

        /// <summary>
        /// :self-link:`Depth units setting for the CaseView. <cscsvepthunits>`
        /// </summary>
        SdkDepthUnits DepthUnits { get; set; }	
        
        /// <summary>
        /// Measurement units for EtCO2 values.
        /// </summary>
        SdkEtCO2Units EtCO2Units { get; set; }		
        
        /// <summary>
        /// Measurement units for blood pressure values.
        /// </summary>
        SdkBpUnits BpUnits { get; set; }		
        
        /// <summary>
        /// Measurement units for temperature values.
        /// </summary>
        SdkTemperatureUnits TemperatureUnits { get; set; }		
        
        /// <summary>
        /// :self-link:`Screen layout used for 12-lead traces. <cscsvetwelveleadformat>`
        /// </summary>
        SdkTwelveLeadFormat TwelveLeadFormat { get; set; }		
        
        /// <summary>
        /// Trace type for 12-lead traces.
        /// </summary>
        SdkTwelveLeadType TwelveLeadType { get; set; }		
        
        /// <summary>
        /// Filter type to apply to 12-lead traces.
        /// </summary>
        SdkTwelveLeadFilter TwelveLeadFilter { get; set; }		
        
        /// <summary>
        /// Filter type to apply to code summary.
        /// </summary>
        SdkCodeSummaryFilter CodeSummaryFilter { get; set; }		
        
        /// <summary>
        /// Sweep speed of reports.
        /// </summary>
        SdkSweepSpeed ReportSweepSpeed { get; set; }		
        
        /// <summary>
        /// Trace options for 12-lead traces.
        /// </summary>
        SdkTwelveLeadDispayOptions TwelveLeadOptions { get; set; }		
        
        /// <summary>
        /// :type:`Enable/Disable Fine Grids for timeline. <cscsvedisplayfinegrid>`
        /// </summary>
        bool DisplayFineGrid { get; set; }		
        
        /// <summary>
        /// :self-link:`Collection of color schemes. <cscsvecolorschemesconfiguration>`
        /// </summary>
        IColorSchemesConfiguration ColorSchemesConfiguration { get; }
        #endregion
    }
}
