/*
 * Default-patient choices for COM. Value 2 is unnamed because MostRecent is 3.
 */
using System.Runtime.InteropServices;

namespace ObroRo.SDK.Types
{
    [ComVisible(true)]
    [Guid("5AE01487-7CB1-4907-8BC5-3681DC10CD05")]
    public enum SdkLifepakDefaultPatient
    {
        None,
        All,
        MostRecent = 3
    }
}
