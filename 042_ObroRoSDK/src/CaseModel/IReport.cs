using System;
using System.Runtime.InteropServices;
using ObroRo.SDK.Types;


namespace ObroRo.SDK.CaseModel
{
    /// <summary>
    /// <para>Interface IReport is hosted by ActiveX control belonging to the External.NET control
    /// assembly. It is implemented by the CodeStatDataModel native assembly.</para>
    /// <seealso cref="ObroRo.SDK.CaseModel.Report"/>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComVisible(true), Guid("9063FD0D-1F78-4C41-835A-40E7ECEF905C")]
    public interface IReport : ISdkEntity
    {
        #region Properties

        /// <summary>
        /// :self-link:`Type of report. <cscoreport.Type>`
        /// </summary>
        SdkReportType Type { get; }

        /// <summary>
        /// :self-link:`Event column label. <cscoreport.Label>`
        /// </summary>
        string Label { get; }
        
        /// <summary>
        /// :self-link:`Adjusted report start time. <cscoreport.ReportStartAdjustedTime>`
        /// </summary>
        DateTime ReportStartAdjustedTime { get; }
        
        /// <summary>
        /// :self-link:`Device report start time. <cscoreport.ReportStartDeviceTime>`
        /// </summary>
        DateTime ReportStartDeviceTime { get; }
        
        /// <summary>
        /// :type:`Device type for the report. <cscoreport.DeviceModel>`
        /// </summary>
        SdkDeviceModel DeviceModel { get; }
        
        /// <summary>
        /// :self-link:`A label for the ID of the device that sent the report. <cscoreport.DeviceIDString>`
        /// </summary>
        string DeviceIdString { get; }
        #endregion

        #region Functions

        /// <summary>
        /// :self-link:`Returns the :word-attr:`case event <dd35a3806ca24350829f8afe59842630>` that represents the start
        /// of the report. <cscoreport.GetPrimaryEvent>`
        /// </summary>
        /// <returns>See <cscoreport.GetPrimaryEvent></returns>
        ICaseEvent GetPrimaryEvent();

        /// <summary>
        /// :self-link:`Returns a list of :word-attr:`case events <dd35a3806ca24350829f8afe59842630>` that are
        /// associated with (bound to) this report. <cscoreport.SelectBoundEvents>`
        /// </summary>
        /// <returns>See <cscoreport.SelectBoundEvents></returns>
        ICaseEventList SelectBoundEvents();
        #endregion
    }
}
