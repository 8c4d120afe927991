// Stands in for the enum DisplayTimeMode of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum DisplayTimeMode
    {
        AbsoluteDeviceTimeMode = 0,
        Clock = 1,
        DISPLAYTIMEMODE_CURRENT = 2,
        DisplayTimeActualTime = 3,
        DisplayTimeElapsedTime = 4,
        ELAPSED_TIME = 5,
        RelativeTimeMode = 6,
        TIME_OF_DAY = 7,
        TimeDisplayModeDuration = 8,
        TimeDisplayModeStartTime = 9,
        TimeSinceBOS = 10
    }
}
