/*
 * Declares one color scheme: a read-only Id, a settable Name, fixed display colors, and a trace
 * color and width for each lead, reached through Get/Set method pairs keyed by Lead_Type. It is
 * IUnknown-only for COM, so clients bind early through the vtable rather than through IDispatch.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract
{
    /// <summary>
    ///  Interface is a collection of methods that any class that implements it, must expose publicly. 
    /// </summary>
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("EF05F388-DF78-4706-AD14-4E48C5E7AC8B")]
    public interface IColorScheme : ISettingsBag
    {
        int Id { get; }
        string Name { get; set; }
        Color GridColor { get; set; }
        Color BackColor { get; set; }
        Color ForeColor { get; set; }
        Color RecoilIndicatorColor { get; set; }
        Color PauseIndicatorColor { get; set; }
        Color TargetZoneColor { get; set; }

        void SetColor(Lead_Type leadType, Color color);
        Color GetColor(Lead_Type leadType);
        void SetWidth(Lead_Type leadType, int width);
        int GetWidth(Lead_Type leadType);

        /// <summary>
        /// Lets a scheme hand back an IColorSchemas object, so the scheme and collection interfaces
        /// refer to each other.
        /// </summary>
        IColorSchemas ColorSchemas { get; }
    }
}
