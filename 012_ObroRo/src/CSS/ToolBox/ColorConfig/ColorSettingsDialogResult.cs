using System.Runtime.InteropServices;

namespace ObroRo.CSS.ToolBox.ColorConfig
{
    /// <summary>
    /// How the colour settings dialog was left.
    /// </summary>
    [ComVisible(true)]
    public enum ColorSettingsDialogResult
    {
        Accepted = 0,
        Canceled = 1
    }
}
