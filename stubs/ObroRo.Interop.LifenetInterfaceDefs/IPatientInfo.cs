// Stands in for the interface IPatientInfo of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
using System;

namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface IPatientInfo
    {
        string PatientID { get; set; }
        string FirstName { get; set; }
        string MiddleName { get; set; }
        string LastName { get; set; }
        PatientSex Sex { get; set; }
        PatientRace Race { get; set; }
        string RaceString { get; set; }
        DateTime DateOfBirth { get; set; }
        string CustomAge { get; set; }
    }
}
