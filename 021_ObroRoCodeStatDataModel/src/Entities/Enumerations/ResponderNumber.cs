/*
 * Slot number of a responder, from one to four, with 0 as Unspecified.
 */
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("22CDE807-2498-4C11-8953-BA8360CC88FA")]
    [ComVisible(true)] 
    public enum ResponderNumber
    {
        Unspecified = 0,
        Responder1 = 1,
        Responder2 = 2,
        Responder3 = 3,
        Responder4 = 4
    }
}
