// Stands in for the interface ISettingsDictionary of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
using System;

namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface ISettingsDictionary
    {
        bool GetBooleanValue(string key, bool defaultValue);
        DateTime GetDateValue(string key, DateTime defaultValue);
        int GetLongValue(string key, int defaultValue);
        string GetStringValue(string key, string defaultValue);
        void PutBooleanValue(string key, bool newVal);
        void PutDateValue(string key, DateTime newVal);
        void PutLongValue(string key, int newVal);
        void PutStringValue(string key, string newVal);
    }
}
