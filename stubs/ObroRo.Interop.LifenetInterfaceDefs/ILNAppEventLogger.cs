// Stands in for the interface ILNAppEventLogger of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
using System;

namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface ILNAppEventLogger
    {
        void Open();
        void Get(ref bool more, ref DateTime dateTime, ref string source, ref AppEventLoggerTypes type, ref string category, ref string message);
        void OpenReportSource(string sourceName);
        void CloseReportSource();
        void Report(AppEventLoggerTypes type, string category, string message);
    }
}
