using System.Runtime.InteropServices;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract;

namespace ObroRo.CSS.ToolBox.ColorConfig
{
    /// <summary>
    /// Lets native callers show the colour settings dialog and choose which editors it shows.
    /// </summary>
    [ComVisible(true)]
    public interface IColorConfigCOMAdapter
    {
        bool BackgroundVisible { get; set; }

        bool GridVisible { get; set; }

        bool TextVisible { get; set; }

        ColorSettingsDialogResult ShowColorSettingsDialog(IColorSchemas colorSchemas, int callbackHwnd);

        void SetLeadVisibility(Lead_Type leadType, bool visible);

        bool GetLeadVisibility(Lead_Type leadType);

        void SetAllLeadsVisibility(bool visible);
    }
}
