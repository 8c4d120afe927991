namespace ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation
{
    using ObroRo.CodeStatDataModel.Utils.Attributes;
  

    using System;
    using System.Runtime.InteropServices;
    using ObroRo.CodeStatDataModel.Entities.Enumerations;
    using ObroRo.CodeStatDataModel.Utils;
    using ObroRo.CSS.ToolBox.Localization;

    /// <summary>
    /// Defines identification of regions which can be used to describe the content of waveform segment in a similar way to <see cref="ObroRo.CodeStatDataModel.Entities.Enumerations.LeadId"/>, but getting rid of the device dependence.
    /// <para>Example: "Charge is on Lead I on most devices, but re-assigned on Adult Defibs". Then the region is Charge.</para></summary>
    [ComVisible(true)]
    [Guid("13C731BE-D2C8-4D48-8B43-1B3078C8849C")]
    [Localizable(typeof(RegionIdLocalizer))]
    public enum RegionId
    {
        /// <summary>
        /// Undefined is 0, the default, and carries no display priority.
        /// </summary>
        Undefined,
        /// <summary>
        /// Priorities count down from 5 to 1 in declaration order; a new region needs its own value
        /// placed relative to these.
        /// </summary>
        [TimelineDisplayPriority(5)]
        CompressionDepth,
        [TimelineDisplayPriority(4)]
        Impedance,
        [TimelineDisplayPriority(3)]
        Channel1,
        [TimelineDisplayPriority(2)]
        Channel2,
        [TimelineDisplayPriority(1)]
        Channel3
    }
}
