// Stands in for the interface ILNAppEventLogger of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
using System;

namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface ILNAppEventLogger
    {
        void Open();
        void Get(ref bool isEndOfEvents, ref DateTime time, ref string applicationName, ref AppEventLoggerTypes type, ref string category, ref string message);
        void OpenReportSource(string sourceName);
        void CloseReportSource();
        void Report(AppEventLoggerTypes type, string category, string message);
    }
}
