using System;
using System.Drawing;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CSS.ToolBox.ColorConfig
{
    /// <summary>A colour editor's colour was changed by the user.</summary>
    public delegate void ColorChangeHandler(Color newColor);

    /// <summary>A lead editor's trace width was changed by the user.</summary>
    public delegate void WidthChangeHandler(Int32 newWidth);

    /// <summary>Some setting of an editor was changed by the user.</summary>
    public delegate void SettingChangeHandler();

    /// <summary>Decides whether the editor of the lead type is shown.</summary>
    public delegate bool FilterEventHandler(Lead_Type leadType);

    /// <summary>Enables or disables the controls around the editors.</summary>
    public delegate void EnableControlsHandler(bool enable);
}
