/*
 * Byte codes for the C event type of a CPR sample, placed in bits 4 and 5 to fit
 * CPRSamplePointFlags.EventCTypeMask.
 */
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [ComVisible(true)]
    [Guid("29E11500-95F7-4ED9-A07B-95865A681EEC")]
    public enum CPREventCType : byte
    {
        // ReSharper disable InconsistentNaming
        
        NoEvent = 0,
        UserCreated = 16,
        CDACGenerated = 32,
        /// <summary>
        /// 48 is 16 plus 32, so this code sets both bits.
        /// </summary>
        DeletedCDACGenerated = 48
        
        // ReSharper restore InconsistentNaming
    }
}
