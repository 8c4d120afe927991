/*
 * Packs a CPR sample's state into one byte: bit 0 for valid data, bit 1 for prompted, bits 4 and 5
 * for the C event type, and bits 6 and 7 for the V event type.
 */
using System;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    /// <summary>
    /// For example, 0xA1 masked with EventCTypeMask (0x30) gives 0x20, CDACGenerated, and masked
    /// with EventVTypeMask (0xC0) gives 0x80, VDACGenerated.
    /// </summary>
    [Flags]
    public enum CPRSamplePointFlags : byte
    {
        Empty = 0x00,
        ValidDataStateFlag = 0x01,
        CPRPromptedFlag = 0x02,
        
        // event C type bit mask
        EventCTypeMask = (byte)(CPREventCType.UserCreated | CPREventCType.CDACGenerated | CPREventCType.DeletedCDACGenerated),

        // event V type bit mask
        EventVTypeMask = (byte)(CPREventVType.UserCreated | CPREventVType.VDACGenerated | CPREventVType.DeletedVDACGenerated)
    }
}
