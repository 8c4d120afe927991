using System;
using System.Runtime.InteropServices;

namespace ObroRo.SDK.Types
{
    /// <summary>
    /// <para>Enumeration IAgeUnits is hosted by ActiveX control belonging to the External.NET control</para>
    /// <para>assembly. It is implemented by the CodeStatViewControl native assembly.</para>
    /// <para><see cref="ObroRo.SDK.Types.SdkAgeUnits"/></para>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [ComVisible(true), Guid("2392C68C-DC34-4036-99B8-82F11E783C3B")]
    public enum SdkAgeUnits
    {
        /// <summary>
        /// Age units are unknown.
        /// </summary>
        Unspecified,
        
        /// <summary>
        /// The age is specified in years.
        /// </summary>
        Years,
        
        /// <summary>
        /// The age is specified in months.
        /// </summary>
        Months,
        
        /// <summary>
        /// The age is specified in weeks.
        /// </summary>
        Weeks,
        
        /// <summary>
        /// The age is specified in days.
        /// </summary>
        Days,
        
        /// <summary>
        /// The age is specified in hours.
        /// </summary>
        Hours
    }
}
