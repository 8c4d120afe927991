// Stands in for the enum CaseStorageType of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum CaseStorageType
    {
        ANON = 0,
        CadCaseDataStorage = 1,
        CaseStorageFile = 3,
        CaseStorageType_Incident = 4,
        CaseStorageType_NEMSIS = 5,
        CsrKb = 6,
        DeviceFile = 7,
        EMS = 8,
        Gateway = 10,
        Hospital = 11,
        LifeNet = 12,
        LocalStorage = 13,
        PatientCaseDataStorage = 15,
        RealTime = 17,
        SqlServer = 18,
        TemplateDeviceFile = 19,
        Trended = 20,
        eLocal = 21
    }
}
