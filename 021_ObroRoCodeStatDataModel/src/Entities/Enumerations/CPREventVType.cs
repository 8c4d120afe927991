/*
 * Byte codes for the V event type of a CPR sample, in bits 6 and 7; 192 is 64 plus 128.
 */
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("FB98A921-836A-45F0-BC85-A93A8CD911C2")]
    [ComVisible(true)]
    public enum CPREventVType : byte
    {
        // ReSharper disable InconsistentNaming

        NoEvent = 0,
        UserCreated = 64,
        VDACGenerated = 128,
        DeletedVDACGenerated = 192

        // ReSharper restore InconsistentNaming
    }
}
