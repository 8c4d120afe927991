/*
 * Lets a COM caller open the colour settings dialog and read or change which chart elements and
 * leads are visible. Every property and method forwards to one ControlsVisibilityManager owned by
 * the adapter, and each dialog is handed that same manager, so choices made in the dialog and
 * through the adapter stay shared across calls. Help requests from the dialog are passed on as a
 * posted window message to the handle supplied with the latest dialog call.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract;

namespace ObroRo.CSS.ToolBox.ColorConfig
{
    [ProgId("RS10v1ToolBox.ColorConfigAdapter")]
    [Guid("15F7CC6C-73E0-4E12-9B78-A0C74A2B05C0")]
    [ComVisible(true)]
    public class ColorConfigCOMAdapter : IColorConfigCOMAdapter
    {
        private int _callBackHwnd;
        private readonly ControlsVisibilityManager _visibilityManager = new ControlsVisibilityManager();

        #region IColorConfigCOMAdapter Members

        public bool BackgroundVisible
        {
            get { return _visibilityManager.BackgroundVisible; }
            set { _visibilityManager.BackgroundVisible = value; }
        }

        public bool GridVisible
        {
            get { return _visibilityManager.GridVisible; }
            set { _visibilityManager.GridVisible = value; }
        }

        public bool TextVisible
        {
            get { return _visibilityManager.TextVisible; }
            set { _visibilityManager.TextVisible = value; }
        }

        public ColorSettingsDialogResult ShowColorSettingsDialog(IColorSchemas colorSchemas, int callbackHwnd)
        {
            // Overwritten on each call; a zero handle means help clicks post nothing.
            _callBackHwnd = callbackHwnd;
            var cfrm = new ColorConfigForm(colorSchemas, _visibilityManager);
            cfrm.OnHelp += OnHelpInternal;
            cfrm.StartPosition = FormStartPosition.CenterParent;
            cfrm.ShowDialog();
            cfrm.OnHelp -= OnHelpInternal;
            // The result depends only on the form's SettingsChanged flag; the value returned by
            // ShowDialog is not consulted.
            return cfrm.SettingsChanged ? ColorSettingsDialogResult.Accepted : ColorSettingsDialogResult.Canceled;
        }

        public void SetLeadVisibility(Lead_Type leadType, bool visible)
        {
            _visibilityManager.SetLeadVisibility(leadType, visible);
        }

        public bool GetLeadVisibility(Lead_Type leadType)
        {
            return _visibilityManager.GetLeadVisibility(leadType);
        }

        public void SetAllLeadsVisibility(bool visible)
        {
            _visibilityManager.SetAllLeadsVisibility(visible);
        }

        #endregion

        public void OnHelpInternal(object sender, EventArgs e)
        {
            if (_callBackHwnd != 0)
                NativeMethods.PostMessage(_callBackHwnd, 1025, 0, 0);
        }
    }
}
