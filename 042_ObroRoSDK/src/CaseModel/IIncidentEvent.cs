using System;
using System.Runtime.InteropServices;
using ObroRo.SDK.Types;


namespace ObroRo.SDK.CaseModel
{
    /// <summary>
    /// Interface IIncidentEvent is hosted by ActiveX control belonging to the External.NET control assembly.
    /// <para>It is implemented by the CodeStatDataModel native assembly.</para>
    /// <seealso cref="ObroRo.SDK.CaseModel.CaseHeaderInfo"/>
    /// </summary>
    [ComVisible(true), Guid("A6B101BA-BD2D-4B7E-BBE4-451A45C2B409"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IIncidentEvent : ISdkEntity
    {
        /// <summary>
        /// Event type.
        /// </summary>
        SdkEventType Type { get; }

        /// <summary>
        /// Date and time of the event.
        /// </summary>
        DateTime DateTime { get; }

        /// <summary>
        /// Event label.
        /// </summary>
        string Label { get; }
    }
}
