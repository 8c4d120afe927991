using System;
using System.Runtime.InteropServices;

using ObroRo.SDK.Types;


namespace ObroRo.SDK.CaseModel
{
    /// <summary>
    /// <para>Interface IVitalSign is hosted by ActiveX control belonging to the External.NET control assembly.</para>
    /// <para>It is implemented by the CodeStatDataModel native assembly.</para>
    /// <seealso cref="ObroRo.SDK.CaseModel.VitalSign"/>
    /// </summary>
    /// <seealso cref="ObroRo.SDK.CaseModel.VitalSign"/>
    [ComVisible(true), Guid("9EEC3C6A-9600-49F7-8887-89F76DE3D860"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVitalSign : ISdkEntity
    {
        /// <summary>
        /// Vital sign type.
        /// </summary>
        SdkEventValue Type { get; }

        /// <summary>
        /// Vital sign value as sent by the device.
        /// </summary>
        short RawValue { get; }

        /// <summary>
        /// Vital sign value represented numerically in the user-selected units.
        /// <para>If the vital sign value code is other than none, then the value returned is zero.</para>
        /// </summary>
        double ValueInConfiguredUnits { get; }

        /// <summary>
        /// <para>Vital sign value represented as specified in the user-selected units as a character string.</para>
        /// <para>The format of the number is such that it precludes misinterpretation by the user as to any error</para>
        /// <para>in the encoded value as compared to the actual measured value. Extraneous data will be
        /// excluded.</para>
        /// </summary>
        string FormattedValue { get; }

        /// <summary>
        /// Indicates whether the vital sign value can be trusted as an accurate indication of the vital.
        /// <para>This value is false if CVSignalState indicates that the vital is NOT "Show".</para>
        /// </summary>
        bool IsValid { get; }
    }
}
