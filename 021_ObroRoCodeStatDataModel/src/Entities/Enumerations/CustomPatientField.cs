/*
 * Picks one of three custom patient fields by number 1 to 3, with 0 left as Unspecified.
 */
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("90380BAE-7D6D-412A-995E-0A3478B598EF")]
    [ComVisible(true)]
    public enum CustomPatientField
    {
        Unspecified = 0,
        Field1 = 1,
        Field2 = 2,
        Field3 = 3
    }
}
